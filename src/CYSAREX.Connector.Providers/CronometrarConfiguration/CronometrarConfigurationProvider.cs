/*
 * Stores the Cronometrar settings as Cronometrar-config.xml in the config folder, loaded on first
 * GetValue.
 */
namespace CYSAREX.Connector.Providers.CronometrarConfiguration
{
    internal class CronometrarConfigurationProvider : XmlProvider<CronometrarConfigurationProvider, CronometrarConfigurationEntity> { public CronometrarConfigurationProvider()
        {
            FileName = "Cronometrar-config.xml";
        } }
}
