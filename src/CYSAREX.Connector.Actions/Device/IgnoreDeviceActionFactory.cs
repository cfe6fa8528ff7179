/*
 * Exposes IgnoreDeviceAction, which takes a device entity.
 */
using CYSAREX.Connector.Providers.Device;
using CYSAREX.Connector.Providers.Managers.Device;

namespace CYSAREX.Connector.Actions.Device
{
    public class IgnoreDeviceActionFactory : BaseActionWithArgumentManager<IgnoreDeviceAction, DeviceEntity>
    {
    }
}
