/*
 * Holds one process-wide configuration manager for CsvConfigurationEntity, starting as
 * CsvConfigurationManager. SetManager swaps in another implementation, and all later GetManager
 * calls return it.
 */
using CYSAREX.Connector.Providers.Managers;
using CYSAREX.Connector.Providers.Managers.CsvConfiguration;

namespace CYSAREX.Connector.Providers.Managers.CsvConfiguration
{
    public static class CsvConfigurationManagerFactory
    {
        private static IConfigurationManager<Providers.CsvConfiguration.CsvConfigurationEntity> _manager = new CsvConfigurationManager();

        public static IConfigurationManager<Providers.CsvConfiguration.CsvConfigurationEntity> GetManager()
        {
            return _manager;
        }

        public static void SetManager(IConfigurationManager<Providers.CsvConfiguration.CsvConfigurationEntity> newManager)
        {
            _manager = newManager;
        }
    }
}
