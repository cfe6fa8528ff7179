/*
 * Exposes SyncRequestDeviceAction, which takes a device id.
 */
using System;
using CYSAREX.Connector.Actions.Connection;
using CYSAREX.Connector.Providers.Managers.Device;

namespace CYSAREX.Connector.Actions.Device
{
    public class SyncRequestDeviceActionFactory : BaseActionWithArgumentManager<SyncRequestDeviceAction, Guid>
    {
    }
}
