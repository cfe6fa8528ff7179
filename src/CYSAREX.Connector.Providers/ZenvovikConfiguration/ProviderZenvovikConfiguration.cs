/*
 * Stores the Zenvovik settings as Zenvovik-config.xml in the config folder, loaded on
 * first GetValue.
 */
namespace CYSAREX.Connector.Providers.ZenvovikConfiguration
{
    internal class ZenvovikConfigurationProvider : XmlProvider<ZenvovikConfigurationProvider,ZenvovikConfigurationEntity>
    {
        public ZenvovikConfigurationProvider()
        {
            FileName = "Zenvovik-config.xml";
        }
    }
}
