/*
 * Marks the device with the given id as paused, so TagReadReceivedOfDeviceAction drops its live
 * reads.
 */
using System;
using CYSAREX.Connector.Providers.Managers.Device;

namespace CYSAREX.Connector.Actions.Device
{
    public class PauseDeviceAction : IActionWithArgument<Guid>
    {
        public void Execute(Guid deviceId)
        {
            DeviceManagerFactory.GetManager().GetDevice(deviceId).SetPaused();
        }
    }
}
