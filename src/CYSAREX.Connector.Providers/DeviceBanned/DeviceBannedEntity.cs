/*
 * Holds one device ban with its own id and the UTC moment it was created.
 */
using System;
using Newtonsoft.Json;

namespace CYSAREX.Connector.Providers.DeviceBanned

{
    public class DeviceBannedEntity
    {
        [JsonProperty]
        public Guid BanId { get; private set; }
        public Guid UniqueId { get; }
        public string Name { get; }
        public string TimingPoint { get; }
        [JsonProperty]
        public DateTime Moment { get; private set; }

        public DeviceBannedEntity(Guid uniqueId, string name, string timingpoint)
        {
            // Each ban gets a new id, so banning the same device twice yields two distinct
            // entries. A ban read back from the history file keeps its stored id and moment.
            BanId = Guid.NewGuid();
            Moment = DateTime.UtcNow;
            UniqueId = uniqueId;
            Name = name;
            TimingPoint = timingpoint;
        }
    }
}
