/*
 * Holds one process-wide IDeviceBannedManager, starting as DeviceBannedManager. SetManager
 * replaces it for every later GetManager call.
 */
namespace CYSAREX.Connector.Providers.Managers.DeviceBanned
{
    public static class DeviceBannedManagerFactory
    {
        private static IDeviceBannedManager _manager = new DeviceBannedManager();

        public static IDeviceBannedManager GetManager()
        {
            return _manager;
        }

        public static void SetManager(IDeviceBannedManager newManager)
        {
            _manager = newManager;
        }
    }
}
