/*
 * Holds one process-wide IConnectionManager, a ConnectionManager by default; after SetManager,
 * every later GetManager call returns the replacement.
 */
namespace CYSAREX.Connector.Providers.Managers.Connection
{
    public static class ConnectionManagerFactory
    {
        private static IConnectionManager _manager = new ConnectionManager();

        public static IConnectionManager GetManager()
        {
            return _manager;
        }

        public static void SetManager(IConnectionManager newManager)
        {
            _manager = newManager;
        }
    }
}
