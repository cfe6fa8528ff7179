/*
 * Exposes RewindEndRequestDeviceAction, which takes a device id.
 */
using System;
using CYSAREX.Connector.Providers.Managers.Device;

namespace CYSAREX.Connector.Actions.Device
{
    public class RewindEndRequestDeviceActionFactory : BaseActionWithArgumentManager<RewindEndRequestDeviceAction, Guid>
    {
    }
}
