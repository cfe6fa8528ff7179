/*
 * Holds the chosen language tag, saved as XML.
 */
namespace CYSAREX.Connector.Providers.LangConfiguration
{
    public class LangConfigurationEntity
    {
        public string LangTag { get; set; }
    }
}
