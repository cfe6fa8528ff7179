/*
 * Adds a device to the banned manager's ignore list, which the remote rewind checks before
 * replaying reads. This happens only for remote devices while the remote session is connected.
 */
using CYSAREX.Connector.Providers;
using CYSAREX.Connector.Providers.Device;
using CYSAREX.Connector.Providers.Managers.DeviceBanned;
using CYSAREX.Connector.Providers.Managers.RemoteSession;

namespace CYSAREX.Connector.Actions.Device
{
    public class IgnoreDeviceAction : IActionWithArgument<DeviceEntity>
    {
        public void Execute(DeviceEntity device)
        {
            // In any other case the call returns silently and nothing is banned.
            if (device.IsRemote && RemoteSessionManagerFactory.GetManager().GetRemoteSessionInfo().IsRemoteConnected)
                DeviceBannedManagerFactory.GetManager().DeviceIgnore(device);
        }
    }
}
