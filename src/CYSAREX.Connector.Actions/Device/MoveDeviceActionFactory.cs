/*
 * Exposes MoveDeviceAction and defines its argument: the timing point the device is expected to be
 * on, the target timing point and the device.
 */
using System;
using CYSAREX.Connector.Providers.Managers.Device;

namespace CYSAREX.Connector.Actions.Device
{
    public class MoveDeviceActionFactory : BaseActionWithArgumentManager<MoveDeviceAction, MoveDeviceActionArguments>
    {
    }

    public class MoveDeviceActionArguments
    {
        /// <summary>
        /// The move is rejected unless this matches the device's current timing point.
        /// </summary>
        public Guid TimingPointIdFrom { get; }
        public Guid TimingPointIdTo { get; }
        public Guid DeviceId { get; }

        public MoveDeviceActionArguments(Guid timingPointIdFrom, Guid timingPointIdTo, Guid deviceId)
        {
            TimingPointIdFrom = timingPointIdFrom;
            TimingPointIdTo = timingPointIdTo;
            DeviceId = deviceId;
        }
    }
}
