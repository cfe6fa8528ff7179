/*
 * Holds one process-wide IDiscoveryManager, starting as DiscoveryManager. SetManager replaces it
 * for every later GetManager call.
 */
namespace CYSAREX.Connector.Providers.Managers.Discovery
{
    public static class DiscoveryManagerFactory
    {
        private static IDiscoveryManager _manager = new DiscoveryManager();

        public static IDiscoveryManager GetManager()
        {
            return _manager;
        }

        public static void SetManager(IDiscoveryManager newManager)
        {
            _manager = newManager;
        }
    }
}
