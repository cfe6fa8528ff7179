/*
 * Replays the reads a local reader holds for a device. Execute records a rewind start, then runs a
 * background task that asks the reader for pages, each with the continuation token the last page
 * returned, until none is returned. Each read is converted to a TagReadTsModel, adjusted by the
 * rewind filter and handed to TagReadRewindedOfDeviceAction. The end is recorded as Ok, or as Fail
 * on any exception.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using CYSAREX.Connector.Helpers.ConnectionEntity;
using CYSAREX.Connector.Models;
using CYSAREX.Connector.Providers;
using CYSAREX.Connector.Providers.Device;
using CYSAREX.Connector.TsFirmwareClient.v1;
using CYSAREX.Connector.TsRexClient.v1;
using TagRead = CYSAREX.Connector.Models.TagReadTsModel;

namespace CYSAREX.Connector.Actions.Device
{
    public class LocalRewindTaskOfDeviceAction : IActionWithArgument<LocalRewindTaskOfDeviceActionArguments>
    {
        public void Execute(LocalRewindTaskOfDeviceActionArguments rewindData)
        {
            // Unlike the remote rewind, there is no ban check or connection-info check here; only
            // a null device is rejected.
            if (rewindData.Device == null) return;

            rewindData.Device.RewindInfo.AddRewindStart(DateTime.UtcNow);

            // The task is not awaited, so Execute returns before any page is read and callers see
            // progress only through RewindInfo.
            Task.Run(() =>
            {
                try
                {
                    RewindResult result;
                    Guid? continuationToken = rewindData.ContinuationToken;
                    do
                    {
                        // The device type is checked again for every page, and the matching local
                        // handler is looked up from the device's connection info each time.
                        if (rewindData.Device.IsTsFirmware)
                        {
                            var tsFirmwareOutput = ConnectionGetterHelper.GetLocalTsFirmwareHandler(rewindData.Device.ConnectionInfo).GetRewindRequest(continuationToken.Value);
                            continuationToken = tsFirmwareOutput.ContinuationToken;
                            var totalCount = tsFirmwareOutput.TotalCount.Value;
                            result = new RewindResult(tsFirmwareOutput.Data.Select(x =>
                            {
                                // TsFirmware reads keep the reader's antenna number, and the chip
                                // number is stored as a string.
                                return new TagRead(x.ReadType.Value, x.Moment.Value, x.UtcMoment.Value, x.Chip.Value.ToString(), x.TimingPoint, x.RaceCode, x.Payload, x.Antena.Value);
                            }).ToList(), continuationToken, totalCount);
                        }
                        else if (rewindData.Device.IsTsRex)
                        {
                            var tsRexOutput = ConnectionGetterHelper.GetLocalTsRexHandler(rewindData.Device.ConnectionInfo).GetRewindRequest(continuationToken.Value);
                            continuationToken = tsRexOutput.ContinuationToken;
                            var totalCount = tsRexOutput.TotalCount.Value;
                            result = new RewindResult(tsRexOutput.Data.Select(x =>
                            {
                                // TsRex reads carry no antenna here, so each one is given antenna
                                // 1.
                                return new TagRead(x.ReadType.Value, x.Moment.Value, x.UtcMoment.Value, x.Chip.Value.ToString(), x.TimingPoint, x.RaceCode, x.Payload, 1);
                            }).ToList(), continuationToken, totalCount);
                        }
                        else
                        {
                            // This exception is thrown inside the task, so the catch below records
                            // Fail and the caller never sees it.
                            throw new Exception("Unsupported DeviceType");
                        }

                        // Null reads are skipped. The offset is taken in milliseconds and the
                        // filter's timing point is forced before the read is counted and queued.
                        result.Data.ToList().ForEach(tagRead =>
                        {
                            if (tagRead == null)
                                return;

                            tagRead.ApplyOffset(TimeSpan.FromMilliseconds(rewindData.Device.RewindInfo.Filter.Offset));
                            tagRead.ForceTimingPoint(rewindData.Device.RewindInfo.Filter.SelectedTimingPointName);
                            BaseActionWithArgumentManager<TagReadRewindedOfDeviceAction, TagReadRewindedOfDeviceActionArgument>.GetAction().Execute(new TagReadRewindedOfDeviceActionArgument(tagRead, rewindData.Device));
                        });

                        continuationToken = result.ContinuationToken;

                    } while (continuationToken != null);

                    // The end is recorded only after the loop sees a null continuation token.
                    rewindData.Device.RewindInfo.AddRewindEnd(DateTime.UtcNow, Providers.Device.DeviceEntityRewindData.RewindEndCause.Ok);
                }
                catch (Exception)
                {
                    rewindData.Device.RewindInfo.AddRewindEnd(DateTime.UtcNow, Providers.Device.DeviceEntityRewindData.RewindEndCause.Fail);
                }
            });
        }
    }
}
