/*
 * Holds the timing points in a process-wide list from MemoryProvider, with names kept unique
 * regardless of case. Create checks for a name clash before adding. Lookups by id or by name go
 * through GetTimingPointsByFilter, and RemoveTimingPoint resolves the id to an entity first.
 * Dispose empties the shared list, which affects everything that reads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYSAREX.Connector.Providers.TimingPoint;

namespace CYSAREX.Connector.Providers.Managers.TimingPoint
{
  public class TimingPointManager : ITimingPointManager
  {
    private static object ThisLock { get; } = new object();

    private static List<TimingPointEntity> Values
    {
      get => MemoryProvider<List<TimingPointEntity>>.GetValue();
      set => MemoryProvider<List<TimingPointEntity>>.SetValue(value);
    }

    public TimingPointManager()
    {
    }

    public TimingPointEntity Create(TimingPointEntity timingPointEntity)
    {
      // Both names are upper-cased before comparing, so "Finish" and "FINISH" clash, and Create
      // then returns null instead of adding.
      // The check and the add run under one lock, so two calls with the same name cannot both
      // pass the check.
      lock (ThisLock)
      {
        var exist = GetTimingPointsByFilter(x => x.Name.ToUpper().Equals(timingPointEntity.Name.ToUpper())).Any();

        if (exist)
          return null;

        Values.Add(timingPointEntity);
      }

      return timingPointEntity;
    }

    public TimingPointEntity GetTimingPoint(Guid timingPointId)
    {
      return GetTimingPointsByFilter(x => x.Id.Equals(timingPointId)).FirstOrDefault();
    }

    public TimingPointEntity GetTimingPoint(string timingPointName)
    {
      // Uses the same case-insensitive match as Create, so the first point whose name differs only
      // in case is returned.
      return GetTimingPointsByFilter(x => x.Name.ToUpper().Equals(timingPointName.ToUpper()))
        .FirstOrDefault();
    }

    public List<TimingPointEntity> GetTimingPoints()
    {
      // Returns a copy, so callers can change the list they get without touching the stored one.
      lock (ThisLock)
      {
        return Values.ToList();
      }
    }

    public IEnumerable<TimingPointEntity> GetTimingPointsByFilter(
      Func<TimingPointEntity, bool> filter)
    {
      IEnumerable<TimingPointEntity> result;
      lock (ThisLock)
      {
        // The filter runs here, under the lock, and the caller gets a copy of the matches, so it
        // never enumerates the shared list itself. A null filter returns a copy of every point.
        result = (filter != null ? Values.Where(filter) : Values).ToList();
      }

      return result;
    }

    public void RemoveTimingPoint(Guid timingPointId)
    {
      var timingPoint = GetTimingPoint(timingPointId);
      lock (ThisLock)
      {
        // If no point has that id, Remove receives null and the list stays unchanged.
        Values.Remove(timingPoint);
      }
    }
    
    public void Dispose()
    {
      lock (ThisLock)
      {
        Values.Clear();
      }
      GC.Collect();
    }
  }

  public static class TimingPointManagerFactory
  {
    private static ITimingPointManager _manager = new TimingPointManager();

    public static ITimingPointManager GetManager() => _manager;
    public static void SetManager(ITimingPointManager newManager) => _manager = newManager;
  }
}
