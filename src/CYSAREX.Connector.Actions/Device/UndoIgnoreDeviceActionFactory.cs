/*
 * Exposes UndoIgnoreDeviceAction, which takes a ban id.
 */
using System;
using CYSAREX.Connector.Providers;
using CYSAREX.Connector.Providers.Managers.DeviceBanned;
using CYSAREX.Connector.Providers.Managers.TimingPointBanned;

namespace CYSAREX.Connector.Actions.Device
{
    public class UndoIgnoreDeviceActionFactory : BaseActionWithArgumentManager<UndoIgnoreDeviceAction, Guid>
    {
    }
}
