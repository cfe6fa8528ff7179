/*
 * Records the current UTC time as a sync on a device through MarkAsSyncDeviceAction, which the
 * factory exposes; a null device is ignored without error.
 */
using System;
using CYSAREX.Connector.Providers.Device;
using CYSAREX.Connector.Providers.Managers.Device;

namespace CYSAREX.Connector.Actions.Device
{
    public class MarkAsSyncDeviceActionFactory : BaseActionWithArgumentManager<MarkAsSyncDeviceAction, DeviceEntity>
    {
    }

    public class MarkAsSyncDeviceAction : IActionWithArgument<DeviceEntity>
    {
        public void Execute(DeviceEntity device)
        {
            device?.AddSync(DateTime.UtcNow);
        }
    }
}
