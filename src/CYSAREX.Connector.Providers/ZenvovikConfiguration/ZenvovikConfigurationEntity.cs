/*
 * Holds a Zenvovik user and password, saved as XML by its provider.
 */
namespace CYSAREX.Connector.Providers.ZenvovikConfiguration
{
    public class ZenvovikConfigurationEntity
    {
        public string SmUser { get; set; }
        public string SmPass { get; set; }
    }
}
