/*
 * Exposes RewindRequestDeviceAction and defines its argument: an optional time window, an offset,
 * the timing point to force onto the reads, and the device.
 */
using System;
using CYSAREX.Connector.Providers.Managers.Device;

namespace CYSAREX.Connector.Actions.Device
{
    public class RewindRequestDeviceActionFactory : BaseActionWithArgumentManager<RewindRequestDeviceAction, RewindRequestDeviceActionArguments>
    {
    }

    public class RewindRequestDeviceActionArguments
    {
        /// <summary>
        /// Null bounds are passed unchanged into the filter and on to the reader's rewind request.
        /// </summary>
        public DateTime? From { get; }
        public DateTime? To { get; }
        /// <summary>
        /// The rewind tasks read this as milliseconds through TimeSpan.FromMilliseconds.
        /// </summary>
        public int Offset { get; }
        public Guid SelectedTimingPointId { get; }
        public Guid DeviceId { get; }

        public RewindRequestDeviceActionArguments(DateTime? from, DateTime? to, int offset, Guid selectedTimingPointId, Guid deviceId)
        {
            From = from;
            To = to;
            Offset = offset;
            SelectedTimingPointId = selectedTimingPointId;
            DeviceId = deviceId;
        }
    }
}
