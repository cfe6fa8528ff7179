/*
 * Keeps per-race lists of banned devices in a JSON-backed dictionary keyed by the current remote
 * race code. Every method reads that race code from the remote session manager at call time, so
 * the same calls act on a different list once the race changes. Changes are made in place on the
 * dictionary returned by the getter and then handed back through the setter, so every path that
 * mutates the data ends with that assignment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYSAREX.Connector.Providers.Device;
using CYSAREX.Connector.Providers.DeviceBanned;
using CYSAREX.Connector.Providers.Managers.DeviceBanned;
using CYSAREX.Connector.Providers.Managers.RemoteSession;

namespace CYSAREX.Connector.Providers.Managers.DeviceBanned
{
    public class DeviceBannedManager : IDeviceBannedManager
    {
        /// <summary>
        /// Each get reads through JsonProvider and each set writes the whole dictionary back, so
        /// the `Values = Values` lines below are what pass an in-place edit to SetValue.
        /// </summary>
        private static Dictionary<string, List<DeviceBannedEntity>> Values { get => JsonProvider<DeviceBannedProvider, Dictionary<string, List<DeviceBannedEntity>>>.GetValue(); set => JsonProvider<DeviceBannedProvider, Dictionary<string, List<DeviceBannedEntity>>>.SetValue(value); }

        public void DeviceIgnore(DeviceEntity device)
        {
            // A null race code becomes string.Empty, so bans made with no remote race all share
            // one key.
            var raceCode = RemoteSessionManagerFactory.GetManager().GetRemoteSessionInfo().RemoteRaceCode ?? string.Empty;

            if (Values.ContainsKey(raceCode) == false)
            {
                Values.Add(raceCode, new List<DeviceBannedEntity>());
            }

            // A ban already counts as present when name, original timing point and unique id all
            // match, so a repeat call adds no second entry.
            if (Values[raceCode].Exists(x => Match(x, device.Name, device.OriginalTimingPointInfo.Name, device.DeviceInfo.UniqueId.Value)))
            {
                return;
            }

            Values[raceCode].Add(new DeviceBannedEntity(device.DeviceInfo.UniqueId.Value, device.DeviceInfo.Name, device.OriginalTimingPointInfo.Name));
            Values = Values;
        }

        public bool IsIgnored(string name, string timingPointName, Guid uniqueId)
        {
            var raceCode = RemoteSessionManagerFactory.GetManager().GetRemoteSessionInfo().RemoteRaceCode ?? string.Empty;

            if (Values.ContainsKey(raceCode) == false)
            {
                return false;
            }

            // Returns true only when the current race has a list and one entry matches all three
            // fields.
            if (Values[raceCode].Exists(x => Match(x, name, timingPointName, uniqueId)) == false)
            {
                return false;
            }

            return true;
        }

        public List<DeviceBannedEntity> GetIgnored()
        {
            var raceCode = RemoteSessionManagerFactory.GetManager().GetRemoteSessionInfo().RemoteRaceCode ?? string.Empty;

            // A race with no entry yields a new empty list.
            return Values.ContainsKey(raceCode) ? Values[raceCode] : new List<DeviceBannedEntity>();
        }

        public void UndoIgnored(DeviceBannedEntity banned)
        {
            var raceCode = RemoteSessionManagerFactory.GetManager().GetRemoteSessionInfo().RemoteRaceCode ?? string.Empty;

            // The current race must already have an entry, because the indexer throws otherwise;
            // the early return skips the write when no ban carries this BanId.
            if (Values[raceCode].All(x => x.BanId != banned.BanId))
            {
                return;
            }

            Values[raceCode].RemoveAll(x => x.BanId == banned.BanId);
            Values = Values;
        }

        public void CureIgnored()
        {
            // A race is dropped as a whole if any of its bans has a Moment at or before one month
            // ago. For example, a race holding one ban from 40 days ago and one from today loses
            // both, while a race with an empty list is kept, because All is true on an empty list.
            var limit = DateTime.UtcNow.AddMonths(-1);
            var removables = new List<string>();

            Values.Keys.ToList().ForEach(raceCode =>
            {
                if (Values[raceCode].All(x => x.Moment > limit) == false)
                {
                    removables.Add(raceCode);
                }
            });

            removables.ForEach(x => Values.Remove(x));

            Values = Values;
        }
        #region Private Methods

        /// <summary>
        /// Uses exact, case-sensitive equality on all three fields.
        /// </summary>
        private static bool Match(DeviceBannedEntity remoteBanned, string name, string originalTimingPointName, Guid uniqueId)
        {
            return remoteBanned.Name == name &&
                   remoteBanned.TimingPoint == originalTimingPointName &&
                   remoteBanned.UniqueId == uniqueId;
        }
        #endregion
    }
}
