/*
 * Exposes RemoveDeviceAction, which takes a device id.
 */
using System;
using CYSAREX.Connector.Actions.Connection;
using CYSAREX.Connector.Providers.Managers.Device;

namespace CYSAREX.Connector.Actions.Device
{
    public class RemoveDeviceActionFactory : BaseActionWithArgumentManager<RemoveDeviceAction, Guid>
    {
    }
}
