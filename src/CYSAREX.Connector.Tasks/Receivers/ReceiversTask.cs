/*
 * Turns queued incoming reads into statistics and export entries. On a short interval it takes a
 * batch from the received queue and groups it by device. It drops duplicate normal reads by
 * pointer and updates device and timing-point counters, chip sequencers and last-read moments,
 * each under that entity's lock. Accepted reads of TsRex devices go to chip-battery processing,
 * and every accepted read joins the export queue that ExporterTask drains. Chip-type reads also
 * become waves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Platform;
using CYSAREX.Connector.Models;
using CYSAREX.Connector.Providers.Managers.ChipBattery;
using CYSAREX.Connector.Providers.Managers.TagReadReceivedQueue;
using CYSAREX.Connector.Providers.Managers.TagReadToExportQueue;
using CYSAREX.Connector.Providers.Managers.TimingPoint;
using CYSAREX.Connector.Providers.Managers.Wave;
using CYSAREX.Connector.Providers.TagReadReceivedQueue;
using CYSAREX.Connector.Providers.TimingPoint;
using CYSAREX.Connector.Providers.Wave;

namespace CYSAREX.Connector.Tasks.Receivers
{
    public class ReceiversTask : BaseIntervaledTask<ReceiversTask>, ITask
    {
        public void Start()
        {
            StartIntervals(20, TagReadReceiverProcessor);
        }

        /// <summary>
        /// GetMoment(1000) returns one batch and the device groups are handled one at a time;
        /// nothing here catches exceptions, so a failure in one group stops the rest of the batch.
        /// </summary>
        private void TagReadReceiverProcessor()
        {
            TagReadReceivedQueueManagerFactory.GetManager().GetMoment(1000)
                .GroupBy(x => x.Device.Id)
                .ToList()
                .ForEach(
                    g =>
                    {
                        // Grouping by Device.
                        var device = g.First().Device;

                        // Get Timing Point
                        var timingPoint = TimingPointManagerFactory.GetManager().GetTimingPoint(device.TimingPointId);

                        // A device whose timing point is not found gets none of the steps below in
                        // this batch: no stats, no export and no wave.
                        if (timingPoint == null)
                        {
                            return;
                        }

                        // Taken over the whole group before duplicates are filtered out, so a
                        // rejected read can still move LastMoment. Example: reads at 10:00:01 and
                        // 10:00:05, where the second is a duplicate, still give 10:00:05.
                        var lastMoment = g.Max(t => t.TagRead.Moment);
                        // Accepted reads paired with their chip hash; every later step uses only
                        // this list, so a read left out of it is neither counted nor exported.
                        var tags = new List<Tuple<TagReadTsModel, long>>();

                        // Process Device
                        lock (device.Locker)
                        {
                            // Runs while holding the device's Locker, so these counter and
                            // sequencer updates don't interleave with other code holding the same
                            // lock.
                            g.ForEach(
                                x =>
                                {
                                    // Rewind reads skip pointer deduplication and only increase
                                    // the rewind counters; reads in any mode other than Rewinded
                                    // or OnLive pass straight through.
                                    if (x.Mode == TagReadReceivedMode.Rewinded)
                                    {
                                        x.Device.RewindInfo.IncrementProcessedCounter();
                                        x.Device.TagReadStatsInfo.AddRewindTag();
                                    }
                                    else if (x.Mode == TagReadReceivedMode.OnLive)
                                    {
                                        if (x.Pointer.HasValue)
                                        {
                                            // AddValue returning false rejects the read, while a
                                            // normal read with no pointer is always accepted.
                                            if (!x.Device.TagReadStatsInfo.PointsSequencer.AddValue(x.Pointer.Value))
                                            {
                                                return;
                                            }
                                        }
                                    }

                                    // Chip hash
                                    var chip = x.TagRead.Chip.GetHashCode();

                                    // The string hash is widened to long, so equal chip text gives
                                    // the same value in both the device and the timing-point
                                    // sequencers.
                                    device.TagReadStatsInfo.ChipsSequencer.AddValue(chip);

                                    tags.Add(new Tuple<TagReadTsModel, long>(x.TagRead, chip));
                                }
                            );

                            // LastMoment only moves forward, so an older batch maximum never
                            // overwrites a newer stored moment.
                            if (device.TagReadStatsInfo.LastMoment.Ticks <= lastMoment.Ticks)
                            {
                                device.TagReadStatsInfo.LastMoment = lastMoment;
                            }
                        }

                        // Process Timing Point
                        lock (timingPoint.Locker)
                        {
                            // Counts only accepted reads. The device lock has already been
                            // released here, so the two locks are never held at the same time.
                            timingPoint.TagReadStatsInfo.IncrementTagReads(
                                tags.Count
                            );

                            tags.ForEach(
                                x =>
                                {
                                    timingPoint.TagReadStatsInfo.ChipsSequencer.AddValue(x.Item2);
                                }
                            );

                            // Same forward-only rule as the device's LastMoment, using the same
                            // group maximum.
                            if (timingPoint.TagReadStatsInfo.LastMoment.Ticks <= lastMoment.Ticks)
                            {
                                timingPoint.TagReadStatsInfo.LastMoment = lastMoment;
                            }
                        }

                        // Process Chip Battery
                        if (device.IsTsRex)
                        {
                            // Battery processing applies only to TsRex devices, runs once for each
                            // accepted read, and runs outside any lock.
                            tags.ForEach(
                                x =>
                                {
                                    ChipBatteryManagerFactory.GetManager().ProcessChipBattery(x.Item1);
                                }
                            );
                        }

                        // Export TagReads & Waves
                        tags.ForEach(
                            x =>
                            {
                                // Store Tag Read to Export
                                TagReadToExportQueueManagerFactory.GetManager().Add(
                                    x.Item1,
                                    device.DeviceInfo
                                );

                                // Wave
                                if (x.Item1.ReadType == TagReadType.Chip)
                                {
                                    // Only chip-type reads become waves, each carrying the device
                                    // name and both local and UTC moments, while every accepted
                                    // read, chip or not, has already been added to the export
                                    // queue just above with the device's info.
                                    WaveManagerFactory.GetManager().AddWave(
                                        new WaveEntity(
                                            device.Name,
                                            x.Item1.Chip,
                                            x.Item1.Moment,
                                            x.Item1.UtcMoment
                                        )
                                    );
                                }
                            }
                        );
                    }
                );
        }
    }
}
