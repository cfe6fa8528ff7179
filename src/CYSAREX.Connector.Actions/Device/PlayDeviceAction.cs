/*
 * Marks the device with the given id as played, so live reads are queued for it again.
 */
using System;
using CYSAREX.Connector.Providers.Managers.Device;

namespace CYSAREX.Connector.Actions.Device
{
    public class PlayDeviceAction : IActionWithArgument<Guid>
    {
        public void Execute(Guid deviceId)
        {
            DeviceManagerFactory.GetManager().GetDevice(deviceId).SetPlayed();
        }
    }
}
