/*
 * Subscribes to cloud events and turns them into actions on local devices. Start and Stop attach
 * and detach the same static handlers, so calling Start twice without Stop makes each handler run
 * twice per event. Tag reads are grouped by device and timing point, filtered by their sequence
 * pointer, and forwarded to matching devices with derived pointers. Status updates fetch or create
 * timing points and remote devices, then record connection, sensor and sync state. Connection loss
 * and rewind completions go straight to the remote wrapper and the rewind action.
 */
using CYSAREX.Connector.Events;
using Platform;
using CYSAREX.Connector.TsCloudClient.v1;
using CYSAREX.Connector.Providers.Managers.Device;
using System.Linq;
using CYSAREX.Connector.Models;
using CYSAREX.Connector.Wrappers.Remote;
using CYSAREX.Connector.Actions.Device;
using System.Collections.Generic;
using CYSAREX.Connector.Providers.Device;
using System.Data;
using CYSAREX.Connector.Helpers.Sequence;
using CYSAREX.Connector.Actions.TimingPoint;
using CYSAREX.Connector.Providers.TimingPoint;
using CYSAREX.Connector.Helpers.DeviceBannedEntity;
using CYSAREX.Connector.Providers.Managers.DeviceBanned;
using CYSAREX.Connector.Providers.Managers.TimingPoint;

namespace CYSAREX.Connector.Tasks.TsCloud
{
    public class TsCloudTask : BaseTask<TsCloudTask>, ITask
    {
        public void Start()
        {
            TsCloudEvents.OnTagReadsReceived += OnTagReadsReceived;
            TsCloudEvents.OnStatusReceived += OnStatusReceived;
            TsCloudEvents.OnConnectionLost += OnConnectionLost;
            TsCloudEvents.OnRewindRequestCompleteReceived += OnRewindRequestCompleteReceived;
            TsCloudEvents.OnSyncRequestCompleteReceived += OnSyncRequestCompleteReceived;
        }

        public void Stop()
        {
            TsCloudEvents.OnTagReadsReceived -= OnTagReadsReceived;
            TsCloudEvents.OnStatusReceived -= OnStatusReceived;
            TsCloudEvents.OnConnectionLost -= OnConnectionLost;
            TsCloudEvents.OnRewindRequestCompleteReceived -= OnRewindRequestCompleteReceived;
            TsCloudEvents.OnSyncRequestCompleteReceived -= OnSyncRequestCompleteReceived;
        }

        private static void OnTagReadsReceived(object sender, TsCloudEvents.TagReadsReceivedArguments tagReadsReceivedData)
        {
            // A null result is ignored; an empty list passes through and forwards nothing.
            if (tagReadsReceivedData.Result == null)
            {
                return;
            }
            
            RemoteWrapperManager.GetWrapper().ConnectionOpen();

            // Groups reads by device UniqueId; the group's first item supplies the Name used for
            // matching, so later items with another Name are matched by the first one's Name.
            tagReadsReceivedData.Result.GroupBy(x => x.DeviceInfo.UniqueId).ForEach(dg =>
            {
                TsCloudClient.v1.DeviceInfoTsModel deviceInfo = dg.First().DeviceInfo;
                // A local device must match both UniqueId and Name, and several may match, one per
                // original timing point.
                var devices = DeviceManagerFactory.GetManager().GetDeviceByFilter(x => deviceInfo.UniqueId == x.DeviceInfo.UniqueId && deviceInfo.Name == x.DeviceInfo.Name).ToList();

                // Items without a Pointer, or whose pointer SequenceManager.AddValue rejects, are
                // dropped together with all their reads.
                dg
                    .Where(x => x.Pointer.HasValue && tagReadsReceivedData.SequenceManager.AddValue(x.Pointer.Value))
                    .SelectMany(y =>
                    {
                        // Each item numbers its reads in a block of 10000, e.g. Pointer 7 gives
                        // 70001, 70002 and so on. The counter is shared by all reads of the item
                        // and advances only when GetPointer is called, so the order of numbering
                        // follows the forwarding order.
                        long offset = (y.Pointer.GetValueOrDefault(0)) * 10000L;

                        System.Func<long> getPointer = () => ++offset;

                        return
                            y.TagReadList.Select(tr => new
                            {
                                TagRead = tr.TagRead,
                                GetPointer = getPointer
                            });
                    })
                    .GroupBy(t => t.TagRead.TimingPoint)
                    .ForEach(tg =>
                    {
                        // Matches the read's timing point against the device's original timing
                        // point name, ignoring case; reads with no matching device are dropped.
                        DeviceEntity device = devices.FirstOrDefault(x => string.Equals(x.OriginalTimingPointInfo.Name, tg.Key, System.StringComparison.InvariantCultureIgnoreCase));
                        if (device == null)
                        {
                            return;
                        }

                        if (DeviceBannedEntityHelper.IsIgnored(device))
                        {
                            return;
                        }

                        // Forwarded reads carry the device's current timing point name, which can
                        // differ from the original one used for matching.
                        string forcedTimingPoint = device.CurrentTimingPointInfo.Name;
                        tg.ToList().ForEach(tagReadItem =>
                        {
                            // The .Value calls on ReadType, Moment, UtcMoment and Antena throw
                            // InvalidOperationException when any of them is null.
                            var model = new Models.TagReadTsModel(
                                        tagReadItem.TagRead.ReadType.Value,
                                        tagReadItem.TagRead.Moment.Value,
                                        tagReadItem.TagRead.UtcMoment.Value,
                                        tagReadItem.TagRead.Chip,
                                        forcedTimingPoint,
                                        tagReadItem.TagRead.RaceCode,
                                        tagReadItem.TagRead.Payload,
                                        tagReadItem.TagRead.Antena.Value
                                   );
                            // GetPointer runs here, so each forwarded read takes the next number
                            // in its item's block.
                            TagReadReceivedOfDeviceActionFactory.GetAction().Execute(new TagReadReceivedOfDeviceActionArgument(model, device, tagReadItem.GetPointer()));
                        });
                    });
            });
        }

        private static void OnStatusReceived(object sender, TsCloudEvents.StatusReceivedArguments statusReceivedData)
        {
            // These steps run before the null check, so even a null status result marks the
            // connection open.
            RemoteWrapperManager.GetWrapper().ConnectionOpen();

            DeviceBannedManagerFactory.GetManager();
            var timingpointProvider = TimingPointManagerFactory.GetManager();

            List<DeviceStatusItem> deviceStatus = statusReceivedData.Result;
            if (deviceStatus == null)
            {
                return;
            }

            deviceStatus.ToList().ForEach(item =>
            {
                if (DeviceBannedEntityHelper.IsDeviceIgnored(item))
                {
                    return;
                }

                // A timing point that is not known yet is created with the Zenvovik type.
                TimingPointEntity timingPoint = timingpointProvider.GetTimingPoint(item.TimingPoint)
                    ?? CreateTimingPointActionFactory.GetAction().Execute(new CreateTimingPointActionArgument(item.TimingPoint, TimingPointEntity.TimingPointType.Zenvovik));

                // The device is obtained for every item that is not ignored; UniqueId and Type
                // must have values or .Value throws.
                DeviceEntity device = CreateRemoteDeviceActionFactory.GetAction().Execute(new CreateRemoteDeviceActionArguments(timingPoint, new Models.DeviceInfoTsModel(item.DeviceInfo.UniqueId.Value, item.DeviceInfo.Name, (Models.DeviceInfoTsModel.DeviceType)item.DeviceInfo.Type.Value, item.DeviceInfo.Payload))
                {
                });

                // A disconnected device is recorded with DateTime.MinValue, a connected one with
                // the current UTC time.
                device.AddConnection(item.IsDisconnected.Value ? System.DateTime.MinValue : System.DateTime.UtcNow);

                // Converts each status entry into a StatusItem under the same key and sends them
                // with the status moment as sensor data.
                SensorsReceivedDeviceActionFactory.GetAction().Execute(new SensorsReceivedDeviceActionArguments(new Models.StatusResumeTsModel(item.DeviceStatus.Status.ToDictionary(x => x.Key, y => new Models.StatusResumeTsModel.StatusItem((Models.StatusResumeTsModel.StatusDeclaredType)y.Value.StatusType.Value, y.Value.StatusValue)), item.DeviceStatus.Moment.Value), device));

                if (item.LastSyncResolved.HasValue)
                {
                    // Sync only moves forward: with LastSync at 10:00 and a resolved value of
                    // 10:05, the device is marked and 10:05 is recorded; an equal or older value
                    // changes nothing.
                    if (item.LastSyncResolved.Value > device.LastSync)
                    {
                        MarkAsSyncDeviceActionFactory.GetAction().Execute(device);
                        device.AddSync(item.LastSyncResolved.Value);
                    }
                }
            });
        }

        private static void OnConnectionLost(object sender, System.EventArgs eventArgs)
        {
            // Passes the lost connection to the remote wrapper so its state follows the cloud
            // link.
            RemoteWrapperManager.GetWrapper().ConnectionLost();
        }

        private static void OnRewindRequestCompleteReceived(object sender, TsCloudEvents.RewindRequestCompleteReceivedArguments rewindRequestReceivedData)
        {
           // Hands the completed rewind result and its device to the remote rewind action.
           RemoteRewindTaskOfDeviceActionFactory.GetAction().Execute(new RemoteRewindTaskOfDeviceActionArguments(rewindRequestReceivedData.Device, rewindRequestReceivedData.Result));
        }

        private static void OnSyncRequestCompleteReceived(object sender, TsCloudEvents.SyncRequestCompleteReceivedArguments syncRequestCompleteReceivedArguments)
        {
        }
    }
}
