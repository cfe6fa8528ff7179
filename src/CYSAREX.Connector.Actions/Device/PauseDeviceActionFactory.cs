/*
 * Exposes PauseDeviceAction, which takes a device id.
 */
using System;
using CYSAREX.Connector.Providers.Managers.Device;

namespace CYSAREX.Connector.Actions.Device
{
    public class PauseDeviceActionFactory : BaseActionWithArgumentManager<PauseDeviceAction, Guid>
    {
    }
}
