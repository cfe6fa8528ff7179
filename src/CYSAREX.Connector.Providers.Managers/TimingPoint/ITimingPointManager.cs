/*
 * Contract for timing points: create one and get an entity back, look one up by name or by Guid,
 * list them all or by predicate, remove one by Guid, and Dispose the set.
 */
using System;
using System.Collections.Generic;
using CYSAREX.Connector.Providers.TimingPoint;

namespace CYSAREX.Connector.Providers.Managers.TimingPoint
{
    public interface ITimingPointManager
    {
        TimingPointEntity Create(TimingPointEntity timingPointEntity);
        TimingPointEntity GetTimingPoint(string timingPointName);
        TimingPointEntity GetTimingPoint(Guid timingPointId);
        List<TimingPointEntity> GetTimingPoints();
        IEnumerable<TimingPointEntity> GetTimingPointsByFilter(Func<TimingPointEntity, bool> filter);
        void RemoveTimingPoint(Guid timingPointId);
        void Dispose();
    }
}
