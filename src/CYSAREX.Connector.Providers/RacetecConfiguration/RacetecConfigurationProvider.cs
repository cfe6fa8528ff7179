/*
 * Stores the Racetec settings as Racetec-config.xml in the config folder, loaded on first
 * GetValue.
 */
namespace CYSAREX.Connector.Providers.RacetecConfiguration
{
    internal class RacetecConfigurationProvider : XmlProvider<RacetecConfigurationProvider, RacetecConfigurationEntity> { public RacetecConfigurationProvider()
        {
            FileName = "Racetec-config.xml";
        } }
}
