/*
 * Ends a device's rewind request by passing null to the same AddRewindInfo method that
 * RewindRequestDeviceAction uses to attach a rewind filter. An unknown device id is ignored.
 */
using System;
using CYSAREX.Connector.Helpers.ConnectionEntity;
using CYSAREX.Connector.Providers.Device;
using CYSAREX.Connector.Providers.Managers.Device;

namespace CYSAREX.Connector.Actions.Device
{
    public class RewindEndRequestDeviceAction : IActionWithArgument<Guid>
    {
        public void Execute(Guid deviceId)
        {
            DeviceManagerFactory.GetManager().GetDevice(deviceId)?.AddRewindInfo(null);
        }
    }
}
