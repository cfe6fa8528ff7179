/*
 * Holds one process-wide configuration manager for CronometrarConfigurationEntity, starting as
 * CronometrarConfigurationManager. SetManager swaps in another implementation, and every later
 * GetManager call returns it.
 */
using CYSAREX.Connector.Providers.Managers;
using CYSAREX.Connector.Providers.Managers.CronometrarConfiguration;

namespace CYSAREX.Connector.Providers.Managers.CronometrarConfiguration
{
    public static class CronometrarConfigurationManagerFactory
    {
        private static IConfigurationManager<Providers.CronometrarConfiguration.CronometrarConfigurationEntity> _manager = new CronometrarConfigurationManager();

        public static IConfigurationManager<Providers.CronometrarConfiguration.CronometrarConfigurationEntity> GetManager()
        {
            return _manager;
        }

        public static void SetManager(IConfigurationManager<Providers.CronometrarConfiguration.CronometrarConfigurationEntity> newManager)
        {
            _manager = newManager;
        }
    }
}
