/*
 * Holds one process-wide IDeviceManager, starting as DeviceManager. SetManager swaps it for later
 * GetManager calls.
 */
namespace CYSAREX.Connector.Providers.Managers.Device
{
    public static class DeviceManagerFactory
    {
        private static IDeviceManager _manager = new DeviceManager();

        public static IDeviceManager GetManager()
        {
            return _manager;
        }

        public static void SetManager(IDeviceManager newManager)
        {
            _manager = newManager;
        }
    }
}
