/*
 * Holds a connection string and one filter option, saved as XML.
 */
namespace CYSAREX.Connector.Providers.CronometrarConfiguration
{
    public class CronometrarConfigurationEntity
    {
        public string CronometrarConnectionString { get; set; }
        public bool CronometrarFilterTypeTwo { get; set; }
    }
}
