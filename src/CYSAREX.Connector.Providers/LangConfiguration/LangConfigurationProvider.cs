/*
 * Stores the language setting as Lang-config.xml in the config folder, loaded on first GetValue.
 */
namespace CYSAREX.Connector.Providers.LangConfiguration
{
    internal class LangConfigurationProvider : XmlProvider<LangConfigurationProvider, LangConfigurationEntity>
    {
        public LangConfigurationProvider()
        {
            FileName = "Lang-config.xml";
        }
    }
}
