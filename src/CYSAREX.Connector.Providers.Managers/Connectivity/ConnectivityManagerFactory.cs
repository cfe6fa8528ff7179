/*
 * Holds one process-wide IConnectivityManager, a ConnectivityManager by default; after SetManager,
 * every later GetManager call returns the replacement.
 */
namespace CYSAREX.Connector.Providers.Managers.Connectivity
{
    public static class ConnectivityManagerFactory
    {
        private static IConnectivityManager _manager = new ConnectivityManager();

        public static IConnectivityManager GetManager()
        {
            return _manager;
        }

        public static void SetManager(IConnectivityManager newManager)
        {
            _manager = newManager;
        }
    }
}
