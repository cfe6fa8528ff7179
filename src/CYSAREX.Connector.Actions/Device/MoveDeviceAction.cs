/*
 * Moves a device from one timing point to another. Both timing points must exist, the device must
 * currently be on the first one, and it must not be rewinding. Only then is its timing point
 * changed.
 */
using System;
using CYSAREX.Connector.Providers;
using CYSAREX.Connector.Providers.Managers.Device;
using CYSAREX.Connector.Providers.Managers.TimingPoint;
using CYSAREX.Utils.Multilang;

namespace CYSAREX.Connector.Actions.Device
{
    public class MoveDeviceAction : IActionWithArgument<MoveDeviceActionArguments>
    {
        public void Execute(MoveDeviceActionArguments arguments)
        {

            // Both timing points are resolved before the device is looked up, so a missing point
            // throws a plain Exception that names the id.
            var timingPoint = TimingPointManagerFactory.GetManager().GetTimingPoint(arguments.TimingPointIdFrom);

            if (timingPoint == null)
            {
                throw new Exception($"No timingpoint for {arguments.TimingPointIdFrom}");
            }

            var timingPointTo = TimingPointManagerFactory.GetManager().GetTimingPoint(arguments.TimingPointIdTo);

            if (timingPointTo == null)
            {
                throw new Exception($"No timingpoint for {arguments.TimingPointIdTo}");
            }

            var device = DeviceManagerFactory.GetManager().GetDevice(arguments.DeviceId);

            // A request whose source timing point no longer matches the device fails instead of
            // moving the device from somewhere else.
            if (device.CurrentTimingPointId != timingPoint.Id)
            {
                throw new Exception($"Current timingpoint isn't {arguments.TimingPointIdFrom}");
            }

            // This is the only check that raises ActionException with a localized message. The
            // other failures are plain exceptions.
            if (device.IsRewind)
            {
                throw new ActionException(MultilangHelper.GetValue("tsconnector.error.movepoint.isrewind"));
            }

            device.SetTimingPoint(timingPointTo.Id);
        }
    }
}
