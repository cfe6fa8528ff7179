/*
 * Holds one device ban with its own id and the UTC moment it was created.
 */
using System;

namespace CYSAREX.Connector.Providers.DeviceBanned

{
    public class DeviceBannedEntity
    {
        public Guid BanId { get; }
        public Guid UniqueId { get; }
        public string Name { get; }
        public string TimingPoint { get; }
        public DateTime Moment { get; }

        public DeviceBannedEntity(Guid uniqueId, string name, string timingpoint)
        {
            // Each ban gets a new id, so banning the same device twice yields two distinct
            // entries.
            BanId = Guid.NewGuid();
            Moment = DateTime.UtcNow;
            UniqueId = uniqueId;
            Name = name;
            TimingPoint = timingpoint;
        }
    }
}
