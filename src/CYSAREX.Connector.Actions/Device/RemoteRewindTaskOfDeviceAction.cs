/*
 * Replays a device's stored tag reads from Azure Table Storage. Execute records a rewind start and
 * returns at once, while a thread-pool task pages through the query with a continuation token.
 * Each read is adjusted and handed to TagReadRewindedOfDeviceAction, which counts it and queues it
 * as Rewinded. The rewind end is recorded as Ok after the last page, or as Fail if any page
 * throws.
 */
using System;
using System.Threading.Tasks;
using Microsoft.WindowsAzure.Storage.Table;
using CYSAREX.Azure.Storage.TableStorage;
using CYSAREX.Connector.Providers.Managers.DeviceBanned;
using CYSAREX.Connector.Wrappers.CloudStorage;

namespace CYSAREX.Connector.Actions.Device
{
    public class RemoteRewindTaskOfDeviceAction : IActionWithArgument<RemoteRewindTaskOfDeviceActionArguments>
    {
        public void Execute(RemoteRewindTaskOfDeviceActionArguments rewindData)
        {
            // A device that is missing or has no connection info is skipped before a start is
            // recorded.
            if (rewindData.Device?.ConnectionInfo == null)
                return;

            // Devices on the banned manager's ignore list, matched by name, original timing point
            // name and unique id, are never rewound.
            if (DeviceBannedManagerFactory.GetManager().IsIgnored(rewindData.Device.Name, rewindData.Device.OriginalTimingPointInfo.Name,
                rewindData.Device.DeviceInfo.UniqueId.Value))
                return;

            rewindData.Device.RewindInfo.AddRewindStart(DateTime.UtcNow);

            Task.Run(async () =>
            {
                // The task waits 2500 ms before the first query; the start time is already set by
                // then.
                await Task.Delay(2500);

                // The first page is requested with an empty token, and the loop ends only when the
                // provider returns a null token.
                TableContinuationToken token = new TableContinuationToken();

                try
                {
                    do
                    {
                        // This check runs before every page, so clearing the connection info stops
                        // the rewind between pages; this return records no rewind end.
                        if (rewindData.Device?.ConnectionInfo == null)
                            return;

                        // The query and the shared access signature both come from the request
                        // result, with the primary and secondary URIs forming the storage
                        // endpoint; Item1 holds the rows and Item2 the next token.
                        var dataResult = TsRaceStorageManager.RaceTagReadsProvider.Rewind(rewindData.Result.Query, token, new TableStorageSharedAccessSignature()
                        {
                            Token = rewindData.Result.Token,
                            StorageUri = new Microsoft.WindowsAzure.Storage.StorageUri(new Uri(rewindData.Result.PrimaryUri), new Uri(rewindData.Result.SecondaryUri))
                        });
                        token = dataResult.Item2;

                        var tagReads = RaceTagReadsProviderConverter.ToModel(dataResult.Item1);

                        tagReads.ForEach(x =>
                        {
                            if (x == null) return;
                            // The filter offset is in milliseconds, so an offset of 1500 shifts
                            // each read by 1.5 seconds, and the read is then forced onto the
                            // filter's timing point.
                            x.ApplyOffset(TimeSpan.FromMilliseconds(rewindData.Device.RewindInfo.Filter.Offset));
                            x.ForceTimingPoint(rewindData.Device.RewindInfo.Filter.SelectedTimingPointName);
                            BaseActionWithArgumentManager<TagReadRewindedOfDeviceAction, TagReadRewindedOfDeviceActionArgument>.GetAction().Execute(new TagReadRewindedOfDeviceActionArgument(x, rewindData.Device));
                        });

                    } while (token != null);

                    rewindData.Device.RewindInfo.AddRewindEnd(DateTime.UtcNow, Providers.Device.DeviceEntityRewindData.RewindEndCause.Ok);
                }
                catch (Exception)
                {
                    // Reads queued from earlier pages stay queued when a later page fails.
                    rewindData.Device.RewindInfo.AddRewindEnd(DateTime.UtcNow, Providers.Device.DeviceEntityRewindData.RewindEndCause.Fail);
                }
            });
        }
    }
}
