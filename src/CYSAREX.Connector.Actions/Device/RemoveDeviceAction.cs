/*
 * Removes a device from the device manager after undoing its source. Remote devices are put on the
 * ignore list, which IgnoreDeviceAction does only while a remote session is connected. Local
 * devices have their connection removed by id. The device entry itself is always removed. An
 * unknown id is ignored.
 */
using System;
using CYSAREX.Connector.Actions.Connection;
using CYSAREX.Connector.Providers.Device;
using CYSAREX.Connector.Providers.Managers.Device;

namespace CYSAREX.Connector.Actions.Device
{
    public class RemoveDeviceAction: IActionWithArgument<Guid>
    {
        public void Execute(Guid deviceId)
        {
            var deviceProvider = DeviceManagerFactory.GetManager();
            var device = deviceProvider.GetDevice(deviceId);

            if (device == null) return;

            if (device.IsRemote)
            {
                BaseActionWithArgumentManager<IgnoreDeviceAction, DeviceEntity>.GetAction().Execute(device);
            }
            else if (device.IsLocal)
            {
                // This runs only when the id refers to a local connection, as
                // RemoveLocalConnectionAction checks.
                BaseActionWithArgumentManager<RemoveLocalConnectionAction, Guid>.GetAction().Execute(device.ConnectionId);
            }

            deviceProvider.RemoveDevice(device.Id);
        }
    }
}
