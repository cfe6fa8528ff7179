/*
 * Tracks one reading device: its identity, connection, timing-point history, sync, pause, rewind
 * and status data, and read statistics for each timing point. Connection and timing-point details
 * are not stored here; each access looks them up by id in the shared in-memory lists of
 * ConnectionEntity and TimingPointEntity. The timing points form an ordered history in which the
 * first entry is the original and the last is the current one. DeviceEntityRewindFilter holds a
 * rewind request for a chosen timing point and looks up that point's name once, when it is built.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using CYSAREX.Connector.Models;
using CYSAREX.Connector.Providers.Connection;
using CYSAREX.Connector.Providers.TimingPoint;

namespace CYSAREX.Connector.Providers.Device
{
    /// <summary>
    /// Immutable rewind request holding a time window, an offset and a timing point; the point's id
    /// stays private and only its resolved name is exposed.
    /// </summary>
    public class DeviceEntityRewindFilter
    {
        /// <summary>
        /// Rewind filter start time
        /// </summary>
        public DateTime? From { get; }

        /// <summary>
        /// Rewind filter end time
        /// </summary>
        public DateTime? To { get; }

        /// <summary>
        /// Timing point offset
        /// </summary>
        public int Offset { get; }

        /// <summary>
        /// Filter timing point name
        /// </summary>
        public string SelectedTimingPointName { get; }

        /// <summary>
        /// Filter timing point id
        /// </summary>
        private Guid SelectedTimingPointId { get; }

        /// <summary>
        /// Rewind information
        /// </summary>
        public DeviceEntityRewindFilter(Guid selectedTimingPointId, int offset, DateTime? from, DateTime? to)
        {
            From = from;
            To = to;
            Offset = offset;
            SelectedTimingPointId = selectedTimingPointId;
            // The name is read once from the shared timing point list, so it stays null when no
            // entry has the id and does not follow later changes to that list.
            SelectedTimingPointName = MemoryProvider<List<TimingPointEntity>>.GetValue().FirstOrDefault(x => x.Id == SelectedTimingPointId)?.Name;
        }
    }

	/// <summary>
	/// Device contract
	/// </summary>
	public class DeviceEntity
	{
        #region Properties
        /// <summary>
        /// Device id
        /// </summary>
        public Guid Id { get; }

        /// <summary>
        /// Device connection id
        /// </summary>
        public Guid ConnectionId { get; set; }

		/// <summary>
		/// Device name
		/// </summary>
		public string Name => DeviceInfo?.Name;

        /// <summary>
        /// Device IP Address
        /// </summary>
        public List<string> IpAddress { get; } = new List<string>();

        /// <summary>
        /// Device current timing point id
        /// </summary>
        /// <remarks>
        /// Get the last stored timing point for this device
        /// </remarks>
        public Guid TimingPointId => CurrentTimingPointId;

        /// <summary>
        /// Device Status Info
        /// </summary>
        public DeviceEntityStatusResume DeviceStatusInfo { get; private set; } = new DeviceEntityStatusResume();

        /// <summary>
        /// Device Tag Reads Stats Info
        /// </summary>
        public DeviceEntityTagReadStats TagReadStatsInfo => TagReadStatsInfoStore[CurrentTimingPointId];

        /// <summary>
        /// Device Tag Reads Stats Info
        /// </summary>
        [JsonIgnore]
        public Dictionary<Guid, DeviceEntityTagReadStats> TagReadStatsInfoStore { get; } = new Dictionary<Guid, DeviceEntityTagReadStats>();

        /// <summary>
        /// Device sync status
        /// </summary>
        public bool IsSync
        {
            get
            {
                // Sync counts only when a sync time is set, lies in the past and came after the
                // current connection started; if the connection or its handler is missing,
                // comparing with null yields false and the device reads as not synced.
                return LastSync != DateTime.MinValue && LastSync < DateTime.UtcNow && (LastSync > ConnectionInfo?.Handler?.ConnectionStartUtcTime);
            }
        }

        /// <summary>
        /// Device last sync info
        /// </summary>
        public DateTime LastSync { get; private set; }

        /// <summary>
        /// Device paused status
        /// </summary>
        public bool IsPaused { get; private set; } = false;

        /// <summary>
        /// Device rewind status
        /// </summary>
        public bool IsRewind => RewindInfo?.RewindStart.HasValue == true;

        /// <summary>
        /// Device is rewind end
        /// </summary>
        public bool IsRewindEnd
        {
            get
            {
                if (this.IsRewind)
                {
                    if (this.RewindInfo.RewindEnd.HasValue)
                    {
                        // Both a start and an end must be set. A Fail cause always counts as
                        // ended, and an Ok cause counts only once all reads are processed,
                        // e.g. ContadorLecturasProcesadas 100 of ContadorLecturasTotal 100.
                        return this.RewindInfo.EndCause == DeviceEntityRewindData.RewindEndCause.Fail
                            || (this.RewindInfo.EndCause == DeviceEntityRewindData.RewindEndCause.Ok && this.RewindInfo.ContadorLecturasProcesadas == this.RewindInfo.ContadorLecturasTotal);
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Device rewind counter
        /// </summary>
        public string RewindCount => $"{(this.IsRewind ? this.RewindInfo.ContadorLecturasProcesadas : 0)}/{(this.IsRewind ? this.RewindInfo.ContadorLecturasTotal : 0)}";

        /// <summary>
        /// Device rewind is Ok
        /// </summary>
        public bool IsRewindOk => this.IsRewindEnd && this.RewindInfo.EndCause == DeviceEntityRewindData.RewindEndCause.Ok;

        /// <summary>
        /// Device is Active
        /// </summary>
        public bool IsInModeActive => this.DeviceStatusInfo.TsRexOperation == DeviceEntityStatusResume.TsRexOperationMode.Active;

        /// <summary>
        /// Device is Broadcast
        /// </summary>
        public bool IsInModeBroadcast => this.DeviceStatusInfo.TsRexOperation == DeviceEntityStatusResume.TsRexOperationMode.Broadcast;

        /// <summary>
        /// Device has connection status on
        /// </summary>
        public bool IsConnected => LastConnection.AddSeconds(10) >= DateTime.UtcNow;

        /// <summary>
        /// Device last communication
        /// </summary>
        [JsonIgnore]
        public DateTime LastConnection { get; private set; }

        /// <summary>
        /// Device Connection is Local
        /// </summary>
        public bool IsLocal => ConnectionInfo?.IsLocal == true;

        /// <summary>
        /// Device Connection is Remote
        /// </summary>
        public bool IsRemote => ConnectionInfo?.IsRemote == true;

        /// <summary>
        /// Device is CYSAREX
        /// </summary>
        public bool IsTsFirmware => DeviceInfo?.Type == DeviceInfoTsModel.DeviceType.TsOne || DeviceInfo?.Type == DeviceInfoTsModel.DeviceType.TsTwo;

        /// <summary>
        /// Device is CYSAREX PORTABLE
        /// </summary>
        public bool IsTsPortable => DeviceInfo?.Type == DeviceInfoTsModel.DeviceType.TsPortable;

        /// <summary>
        /// Device is CYSAREX REX
        /// </summary>
        public bool IsTsRex => DeviceInfo?.Type == DeviceInfoTsModel.DeviceType.TsRex;

        /// <summary>
        /// Device is CYSAREX MOBILE REX
        /// </summary>
        public bool IsTsMobileRex => DeviceInfo?.Type == DeviceInfoTsModel.DeviceType.TsMobileRex;

        /// <summary>
        /// Device is EXTERNAL
        /// </summary>
        public bool IsExternal => DeviceInfo?.Type == DeviceInfoTsModel.DeviceType.External;

        /// <summary>
        /// Device timing point
        /// </summary>
        [JsonIgnore]
        public Guid OriginalTimingPointId => TimingPointStore.First();

        /// <summary>
        /// Original Timing Point Info
        /// </summary>
        [JsonIgnore]
        public TimingPointEntity OriginalTimingPointInfo => MemoryProvider<List<TimingPointEntity>>.GetValue().FirstOrDefault(x => x.Id == this.OriginalTimingPointId);

        /// <summary>
        /// Device current timing point
        /// </summary>
        [JsonIgnore]
        public Guid CurrentTimingPointId => TimingPointStore.Last();

        /// <summary>
        /// Current Timing Point Info
        /// </summary>
        [JsonIgnore]
        public TimingPointEntity CurrentTimingPointInfo => MemoryProvider<List<TimingPointEntity>>.GetValue().FirstOrDefault(x => x.Id == this.CurrentTimingPointId);

        /// <summary>
        /// Device timing points
        /// </summary>
        [JsonIgnore]
        public List<Guid> TimingPointStore { get; } = new List<Guid>();

        /// <summary>
        /// Device connection
        /// </summary>
        [JsonIgnore]
        public ConnectionEntity ConnectionInfo => MemoryProvider<List<ConnectionEntity>>.GetValue().FirstOrDefault(x => x.Id == this.ConnectionId);

        /// <summary>
        /// Device model
        /// </summary>
        [JsonIgnore]
        public DeviceInfoTsModel DeviceInfo { get; private set; }

        /// <summary>
        /// Device Rewind Info
        /// </summary>
        public DeviceEntityRewindData RewindInfo { get; private set; } = new DeviceEntityRewindData();

        /// <summary>
        /// A plain object for lock statements; JsonIgnore keeps it out of serialized output.
        /// </summary>
        [JsonIgnore]
        public object Locker { get; } = new object();

        #endregion

        /// <summary>
        /// Constructor for device
        /// </summary>
        public DeviceEntity(Guid connectionId, Guid timingPointId, List<string> ipAddressList)
        {
            Id = Guid.NewGuid();
            ConnectionId = connectionId;
            // This must run before SetTimingPoint, because CurrentTimingPointId calls Last(),
            // which throws on an empty list.
            TimingPointStore.Add(timingPointId);
            // Stores the caller's list instance itself in place of the initializer's empty list,
            // so later edits to that list show here.
            IpAddress = ipAddressList;
            // DateTime.MinValue marks a device that has never synced, and IsSync rejects it.
            LastSync = DateTime.MinValue;
            // The id already equals the current one, so nothing new is appended; the call only
            // creates the stats entry, without which TagReadStatsInfo would throw
            // KeyNotFoundException.
            SetTimingPoint(timingPointId);
        }

        /// <summary>
        /// Device methods to update this entity
        /// </summary>
        public void AddDeviceInfo(DeviceInfoTsModel deviceInfo)
        {
            // DeviceInfo stays null until this call, so until then Name is null and every
            // device-type check returns false.
            DeviceInfo = deviceInfo;
        }

        public void SetPaused()
        {
            this.IsPaused = true;
        }

        public void SetPlayed()
        {
            this.IsPaused = false;
        }

        public void AddRewindInfo(DeviceEntityRewindData rewindInfo)
        {
            // Replaces the whole rewind record; IsRewind, RewindCount and the end checks read
            // whichever object was set last.
            RewindInfo = rewindInfo;
        }

        public void AddDeviceStatusInfo(DeviceEntityStatusResume statusinfo)
        {
            // IsInModeActive and IsInModeBroadcast read TsRexOperation from whichever record is
            // set here.
            DeviceStatusInfo = statusinfo;
        }

        public void AddSync(DateTime lastSyncTime)
        {
            // IsSync compares this value with DateTime.UtcNow and the connection start time, so it
            // is expected in UTC.
            LastSync = lastSyncTime;
        }

        public void AddConnection(DateTime timeStamp)
        {
            // IsConnected holds for 10 seconds after this stamp: stamped 12:00:00, the device
            // reads connected through 12:00:10 UTC and not at 12:00:11; before any call the stamp
            // is MinValue, so it reads disconnected.
            LastConnection = timeStamp;
        }

        public void SetTimingPoint(Guid newTimingPointId)
        {
            // A point is appended only when it differs from the current one. Setting A, B, A gives
            // [A, B, A], while setting B twice in a row adds it once; the first entry always stays
            // the original.
            if(this.CurrentTimingPointId != newTimingPointId)
            {
                this.TimingPointStore.Add(newTimingPointId);
            }

            // Stats are keyed by timing point and created only once, so returning to an earlier
            // point continues its counters.
            if (!this.TagReadStatsInfoStore.ContainsKey(CurrentTimingPointId))
            {
                this.TagReadStatsInfoStore.Add(CurrentTimingPointId, new DeviceEntityTagReadStats());
            }
        }
    }
}
