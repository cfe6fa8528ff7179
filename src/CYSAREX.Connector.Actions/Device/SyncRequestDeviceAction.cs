/*
 * Looks up a device by id and passes it, with its own connection, to SyncConnectionAction. That
 * action chooses between a local or a remote sync.
 */
using System;
using CYSAREX.Connector.Actions.Connection;
using CYSAREX.Connector.Providers.Managers.Device;

namespace CYSAREX.Connector.Actions.Device
{
    public class SyncRequestDeviceAction : IActionWithArgument<Guid>
    {
        public void Execute(Guid deviceId)
        {
            var device = DeviceManagerFactory.GetManager().GetDevice(deviceId);
            // The device's connection info is used as the connection to sync.
            BaseActionWithArgumentManager<SyncConnectionAction, SyncConnectionActionArguments>.GetAction().Execute(new SyncConnectionActionArguments(device.ConnectionInfo, device));
        }
    }
}
