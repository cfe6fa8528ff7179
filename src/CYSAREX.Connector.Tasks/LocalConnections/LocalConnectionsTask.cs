/*
 * Listens to the firmware and TsRex device event sources, turns each source's payload into the
 * shared model types, and passes the result to one common handler for each event kind. Tag reads
 * are filtered through each device's SequenceManager, so a pointer is processed only once, and are
 * then handed to the device tag-read action. Status reports record a connection, may trigger or
 * mark a sync, and forward sensor data. Rewind completions start a local rewind task, and
 * authorizations bind a connection to its device, open a new stats session and, for firmware
 * devices, request a sync. Start must run before Stop, which removes exactly the handlers Start
 * added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYSAREX.Connector.Actions;
using CYSAREX.Connector.Actions.Device;
using CYSAREX.Connector.Events;
using CYSAREX.Connector.Models;
using CYSAREX.Connector.Providers.Managers.Connection;
using CYSAREX.Connector.Providers.Managers.Device;
using CYSAREX.Connector.TsFirmwareClient.v1;
using CYSAREX.Utils.Sequencer;
using DeviceInfoTsModel = CYSAREX.Connector.Models.DeviceInfoTsModel;
using TagReadTsModel = CYSAREX.Connector.Models.TagReadTsModel;
using TagReadItem = CYSAREX.Connector.TsFirmwareClient.v1.TagReadItem;
using TagReadsReceivedArguments = CYSAREX.Connector.Events.TsFirmwareEvents.TagReadsReceivedArguments;

namespace CYSAREX.Connector.Tasks.LocalConnections
{
    public class LocalConnectionsTask : BaseTask<LocalConnectionsTask>, ITask
    {
        /// <summary>
        /// Each call adds another subscription, so calling Start twice makes every event run its
        /// handler twice. The TsRex source gets no sync-complete subscription, so only firmware
        /// devices ever reach OnSyncCompleteReceived.
        /// </summary>
        public void Start()
        {
            TsFirmwareEvents.OnTagReadsReceived += OnTagReadsReceived;
            TsFirmwareEvents.OnStatusReceived += OnStatusReceived;
            TsFirmwareEvents.OnRewindRequestCompleteReceived += OnRewindRequestCompleteReceived;
            TsFirmwareEvents.OnSyncCompleteReceived += OnSyncCompleteReceived;
            TsFirmwareEvents.OnAuthorizeReceived += OnAuthorizeReceived;

            TsRexEvents.OnTagReadsReceived += OnTagReadsReceived;
            TsRexEvents.OnStatusReceived += OnStatusReceived;
            TsRexEvents.OnRewindRequestCompleteReceived += OnRewindRequestCompleteReceived;
            TsRexEvents.OnAuthorizeReceived += OnAuthorizeReceived;
        }

        /// <summary>
        /// Removes the same method groups Start added; a handler added in Start but missing here
        /// would keep running after Stop.
        /// </summary>
        public void Stop()
        {
            TsFirmwareEvents.OnTagReadsReceived -= OnTagReadsReceived;
            TsFirmwareEvents.OnStatusReceived -= OnStatusReceived;
            TsFirmwareEvents.OnRewindRequestCompleteReceived -= OnRewindRequestCompleteReceived;
            TsFirmwareEvents.OnSyncCompleteReceived -= OnSyncCompleteReceived;
            TsFirmwareEvents.OnAuthorizeReceived -= OnAuthorizeReceived;

            TsRexEvents.OnTagReadsReceived -= OnTagReadsReceived;
            TsRexEvents.OnStatusReceived -= OnStatusReceived;
            TsRexEvents.OnRewindRequestCompleteReceived -= OnRewindRequestCompleteReceived;
            TsRexEvents.OnAuthorizeReceived -= OnAuthorizeReceived;
        }

        /// <summary>
        /// Maps firmware reads to the common model. Pointer.Value is read for every item, and a
        /// null TagRead stays null so that item's pointer is still recorded later. The chip value
        /// is turned into a string and the antenna is taken from the read.
        /// </summary>
        private void OnTagReadsReceived(object sender, TagReadsReceivedArguments e)
        {
            OnTagReadsReceived(
                e.Result.Select(
                        x => new CYSAREX.Connector.Models.TagReadItem(
                            x.Pointer.Value,
                            x.TagRead == null
                                ? null
                                : new TagReadTsModel(
                                    x.TagRead.ReadType.Value,
                                    x.TagRead.Moment.Value,
                                    x.TagRead.UtcMoment.Value,
                                    x.TagRead.Chip.Value.ToString(),
                                    x.TagRead.TimingPoint,
                                    x.TagRead.RaceCode,
                                    x.TagRead.Payload,
                                    x.TagRead.Antena.Value
                                )
                        )
                    )
                    .ToList(),
                e.SequenceManager,
                e.Device
            );
        }

        /// <summary>
        /// Same mapping as the firmware overload, except that the antenna is always set to 1
        /// instead of being read from the item.
        /// </summary>
        private void OnTagReadsReceived(object sender, CYSAREX.Connector.Events.TsRexEvents.TagReadsReceivedArguments e)
        {
            OnTagReadsReceived(
                e.Result.Select(
                        x => new CYSAREX.Connector.Models.TagReadItem(
                            x.Pointer.Value,
                            x.TagRead == null
                                ? null
                                : new TagReadTsModel(
                                    x.TagRead.ReadType.Value,
                                    x.TagRead.Moment.Value,
                                    x.TagRead.UtcMoment.Value,
                                    x.TagRead.Chip.Value.ToString(),
                                    x.TagRead.TimingPoint,
                                    x.TagRead.RaceCode,
                                    x.TagRead.Payload,
                                    1
                                )
                        )
                    )
                    .ToList(),
                e.SequenceManager,
                e.Device
            );
        }

        /// <summary>
        /// Skips any pointer already in the device's SequenceManager; otherwise the read is
        /// dispatched and only then is its pointer recorded. Example: pointers 7, 8, 7 in one batch
        /// dispatch 7 and 8 once each, and the second 7 is skipped. Because recording comes after
        /// dispatch, if the action throws, that pointer stays unrecorded and the rest of the batch
        /// is not reached, so a later delivery of that pointer is handled again.
        /// </summary>
        private static void OnTagReadsReceived(List<Connector.Models.TagReadItem> result, SequenceManager sequenceManager, Connector.Providers.Device.DeviceEntity device)
        {
            result.ToList()
                .ForEach(
                    item =>
                    {
                        // Check if item already processed
                        if (sequenceManager.ContainsValue(item.Pointer.Value))
                        {
                            return;
                        }

                        // Items without a read still get their pointer recorded below, so they
                        // count as processed.
                        if (item.TagRead != null)
                        {
                            // Replaces the timing point carried by the read with the device's
                            // current timing point name before the read is dispatched.
                            item.TagRead.ForceTimingPoint(device.CurrentTimingPointInfo.Name);

                            TagReadReceivedOfDeviceActionFactory.GetAction().Execute(
                                new TagReadReceivedOfDeviceActionArgument(
                                    item.TagRead,
                                    device,
                                    item.Pointer.Value
                                )
                            );
                        }

                        // Continue
                        sequenceManager.AddValue(item.Pointer.Value);
                    }
                );
        }

        /// <summary>
        /// Copies the status dictionary into StatusItem values under the same keys; Moment and each
        /// StatusType must have values, since reading .Value on an empty nullable throws.
        /// </summary>
        private static void OnStatusReceived(object sender, CYSAREX.Connector.Events.TsFirmwareEvents.StatusReceivedArguments e)
        {
            OnStatusReceived(
                e.Result.IsSync,
                e.Result.IsTsConnectorSyncRequested,
                new StatusResumeTsModel(
                    e.Result.Status.ToDictionary(
                        x => x.Key,
                        x => new StatusResumeTsModel.StatusItem(
                            (StatusResumeTsModel.StatusDeclaredType)x.Value.StatusType.Value,
                            x.Value.StatusValue
                        )
                    ),
                    e.Result.Moment.Value
                ),
                e.Device
            );
        }

        private static void OnStatusReceived(object sender, CYSAREX.Connector.Events.TsRexEvents.StatusReceivedArguments e)
        {
            OnStatusReceived(
                e.Result.IsSync,
                e.Result.IsTsConnectorSyncRequested,
                new StatusResumeTsModel(
                    e.Result.Status.ToDictionary(
                        x => x.Key,
                        x => new StatusResumeTsModel.StatusItem(
                            (StatusResumeTsModel.StatusDeclaredType)x.Value.StatusType.Value,
                            x.Value.StatusValue
                        )
                    ),
                    e.Result.Moment.Value
                ),
                e.Device
            );
        }

        /// <summary>
        /// Every status counts as contact, so the connection time is recorded first. A device sync
        /// request triggers a forced sync only for firmware devices. A reported sync state runs the
        /// mark-as-synced action only when the device is not already synced, so repeated statuses
        /// don't rerun it. Sensor data is forwarded on every status.
        /// </summary>
        private static void OnStatusReceived(bool? isSync, bool? isSyncRequested, StatusResumeTsModel status, Connector.Providers.Device.DeviceEntity device)
        {
            device?.AddConnection(DateTime.UtcNow);

            if (isSyncRequested.HasValue && isSyncRequested.Value && device != null && device.IsTsFirmware)
            {
                // Passes true here, while the authorization path passes false.
                CYSAREX.Connector.Helpers.ConnectionEntity.ConnectionGetterHelper.GetLocalTsFirmwareHandler(device.ConnectionInfo).DoSync(true);
            }

            if (isSync.HasValue && isSync.Value && device != null && !device.IsSync)
            {
                MarkAsSyncDeviceActionFactory.GetAction().Execute(device);
            }

            SensorsReceivedDeviceActionFactory.GetAction().Execute(
                new SensorsReceivedDeviceActionArguments(status, device));
        }

        private static void OnRewindRequestCompleteReceived(object sender, CYSAREX.Connector.Events.TsFirmwareEvents.RewindRequestCompleteReceivedArguments e)
        {
            OnRewindRequestCompleteReceived(
                e.Result.ContinuationToken.Value,
                e.Device
            );
        }

        private static void OnRewindRequestCompleteReceived(object sender, CYSAREX.Connector.Events.TsRexEvents.RewindRequestCompleteReceivedArguments e)
        {
            OnRewindRequestCompleteReceived(
                e.Result.ContinuationToken.Value,
                e.Device
            );
        }

        /// <summary>
        /// Both sources come down to the continuation token and the device, which together start
        /// that device's local rewind task.
        /// </summary>
        private static void OnRewindRequestCompleteReceived(Guid continuationToken, Connector.Providers.Device.DeviceEntity device)
        {
            LocalRewindTaskOfDeviceActionFactory.GetAction().Execute(
                new LocalRewindTaskOfDeviceActionArguments(
                    device,
                    continuationToken
                )
            );
        }

        /// <summary>
        /// Marks the device as synced directly, without the already-synced check the status path
        /// applies.
        /// </summary>
        private static void OnSyncCompleteReceived(object sender, CYSAREX.Connector.Events.TsFirmwareEvents.SyncCompleteReceivedArguments syncCompleteReceivedData)
        {
            MarkAsSyncDeviceActionFactory.GetAction().Execute(
                syncCompleteReceivedData.Device
            );
        }

        private static void OnAuthorizeReceived(object sender, CYSAREX.Connector.Events.TsFirmwareEvents.AuthorizeReceivedArguments e)
        {
            OnAuthorizeReceived(
                new DeviceInfoTsModel(
                    e.DeviceInfo.UniqueId.Value,
                    e.DeviceInfo.Name,
                    (DeviceInfoTsModel.DeviceType)e.DeviceInfo.Type.Value,
                    e.DeviceInfo.Payload
                ),
                e.ConnectionId,
                e.Device
            );
        }

        private static void OnAuthorizeReceived(object sender, CYSAREX.Connector.Events.TsRexEvents.AuthorizeReceivedArguments e)
        {
            OnAuthorizeReceived(
                new DeviceInfoTsModel(
                    e.DeviceInfo.UniqueId.Value,
                    e.DeviceInfo.Name,
                    (DeviceInfoTsModel.DeviceType)e.DeviceInfo.Type.Value,
                    e.DeviceInfo.Payload
                ),
                e.ConnectionId,
                e.Device
            );
        }

        /// <summary>
        /// A null device means the connection is not yet tied to a device. In that case the
        /// handshake is completed, the device is found by connection id and given its info, a new
        /// stats session is seeded with its current ContadorLecturas, and only after that is the
        /// connection handler started. A device that is already known just gets a new session.
        /// </summary>
        private static void OnAuthorizeReceived(DeviceInfoTsModel deviceInfo, Guid connectionId, Connector.Providers.Device.DeviceEntity device)
        {
            if (device == null)
            {
                var connection = ConnectionManagerFactory.GetManager().GetConnection(connectionId);

                connection.HandShakeComplete();

                device = DeviceManagerFactory.GetManager()
                    .GetDeviceByFilter(x => x.ConnectionId == connectionId)
                    .FirstOrDefault();

                device?.AddDeviceInfo(deviceInfo);

                device?.TagReadStatsInfo.NewSession(device.TagReadStatsInfo.ContadorLecturas);

                connection.Handler.Start();
            }
            else
            {
                device.TagReadStatsInfo.NewSession(device.TagReadStatsInfo.ContadorLecturas);
            }

            // Llamar a que inicie la sync
            if (device != null && device.IsTsFirmware)
            {
                // Firmware devices request a non-forced sync after every authorization, including
                // when a known device authorizes again.
                CYSAREX.Connector.Helpers.ConnectionEntity.ConnectionGetterHelper.GetLocalTsFirmwareHandler(device.ConnectionInfo).DoSync(false);
            }
        }
    }
}
