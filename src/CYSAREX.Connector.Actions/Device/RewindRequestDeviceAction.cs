/*
 * Starts a rewind for a device. It attaches a new filter built from the request, then asks the
 * device's reader to prepare a rewind. Local devices go to their TsFirmware or TsRex handler, and
 * remote devices go to the remote handler. The rewind tasks later read the offset and the forced
 * timing point from this attached filter.
 */
using System;
using CYSAREX.Connector.Helpers.ConnectionEntity;
using CYSAREX.Connector.Providers.Device;
using CYSAREX.Connector.Providers.Managers.Device;

namespace CYSAREX.Connector.Actions.Device
{
    public class RewindRequestDeviceAction : IActionWithArgument<RewindRequestDeviceActionArguments>
    {
        public void Execute(RewindRequestDeviceActionArguments rewindData)
        {
            var device = DeviceManagerFactory.GetManager().GetDevice(rewindData.DeviceId);
            // The filter is built before the null check, so an unknown device id returns with the
            // filter unused.
            DeviceEntityRewindData data = new DeviceEntityRewindData();
            data.AddFilter(rewindData.SelectedTimingPointId, rewindData.From, rewindData.To, rewindData.Offset);

            if (device == null)
                return;

            // The filter is attached before the reader is called, and the window is then read back
            // through device.RewindInfo, so this order must stay.
            device.AddRewindInfo(data);

            if (device.IsLocal)
            {
                // A disconnected local device throws, but only after the new rewind info has been
                // attached.
                if (!device.IsConnected)
                    throw new Exception();

                if (device.IsTsFirmware)
                { 
                    ConnectionGetterHelper.GetLocalTsFirmwareHandler(device.ConnectionInfo).DoRewindRequest(device.RewindInfo.Filter.From, device.RewindInfo.Filter.To);
                }
                else if (device.IsTsRex)
                {
                    ConnectionGetterHelper.GetLocalTsRexHandler(device.ConnectionInfo).DoRewindRequest(device.RewindInfo.Filter.From, device.RewindInfo.Filter.To);
                }
                else
                {
                    throw new Exception("Unsupported DeviceType");
                }
            }
            else if (device.IsRemote)
            {
                // A device that is neither local nor remote keeps the filter, but no request is
                // sent.
                ConnectionGetterHelper.GetRemoteHandler(device.ConnectionInfo).GetRewindRequest(device, device.RewindInfo.Filter.From, device.RewindInfo.Filter.To);
            }
        }
    }
}
