/*
 * Holds one process-wide configuration manager for CopernicoConfigurationEntity, starting as
 * CopernicoConfigurationManager. SetManager swaps in another implementation, and all later
 * GetManager calls return it.
 */
using CYSAREX.Connector.Providers.Managers;
using CYSAREX.Connector.Providers.Managers.CopernicoConfiguration;

namespace CYSAREX.Connector.Providers.Managers.CopernicoConfiguration
{
    public static class CopernicoConfigurationManagerFactory
    {
        private static IConfigurationManager<Providers.CopernicoConfiguration.CopernicoConfigurationEntity> _manager = new CopernicoConfigurationManager();

        public static IConfigurationManager<Providers.CopernicoConfiguration.CopernicoConfigurationEntity> GetManager()
        {
            return _manager;
        }

        public static void SetManager(IConfigurationManager<Providers.CopernicoConfiguration.CopernicoConfigurationEntity> newManager)
        {
            _manager = newManager;
        }
    }
}
