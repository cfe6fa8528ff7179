/*
 * Tracks, for each remote race code, the timing points excluded from cloud upload. Adds, resets
 * and undos take the race code from the current remote session, using the empty string when none
 * is set. IsRemoveCloud instead takes the race code from its caller. Entries match by exact,
 * case-sensitive name, unlike the case-insensitive lookups in TimingPointManager.
 */
using System.Collections.Generic;
using System.Linq;
using CYSAREX.Connector.Providers.Managers.RemoteSession;
using CYSAREX.Connector.Providers.TimingPoint;

namespace CYSAREX.Connector.Providers.Managers.TimingPointBanned
{
  public class TimingPointBannedManager : ITimingPointBannedManager
  {
    private static Dictionary<string, List<TimingPointEntity>> Values
    {
      get => MemoryProvider<Dictionary<string, List<TimingPointEntity>>>.GetValue();
      set => MemoryProvider<Dictionary<string, List<TimingPointEntity>>>.SetValue(value);
    }

    public void RemoveCloudTimingPoint(TimingPointEntity timingPointEntity)
    {
      // A null remote race code maps to the empty-string key, so points banned while no race is
      // selected are stored together under that key.
      var raceCode = RemoteSessionManagerFactory.GetManager().GetRemoteSessionInfo().RemoteRaceCode ?? string.Empty;
      if (!Values.ContainsKey(raceCode))
      {
        Values.Add(raceCode, new List<TimingPointEntity>());
      }

      // Banning the same name twice in a race is ignored, so each name appears at most once per
      // race.
      if (Values[raceCode].Exists(x => Match(x, timingPointEntity.Name)))
        return;

      Values[raceCode].Add(timingPointEntity);
    }

    public bool IsRemoveCloud(string timingPointName, string raceCode)
    {
      // Returns true only when the given race has an entry with exactly this name. Races that were
      // never seen count as not banned.
      if (!Values.ContainsKey(raceCode))
        return false;
      if (!Values[raceCode].Exists(x => Match(x, timingPointName)))
        return false;

      return true;
    }

    private bool Match(TimingPointEntity timingPointEntity, string timingPointName)
    {
      return timingPointEntity.Name == timingPointName;
    }
    
    public void ResetRemoveCloud()
    {
      var raceCode = RemoteSessionManagerFactory.GetManager().GetRemoteSessionInfo().RemoteRaceCode ?? string.Empty;
      if (!Values.ContainsKey(raceCode))
        return;
      // Replaces the race's list with an empty one and keeps the key. A race that never banned
      // anything is left untouched.
      Values[raceCode] = new List<TimingPointEntity>();
    }

    public void UndoRemoveCloud(string timingPointName)
    {
      var raceCode = RemoteSessionManagerFactory.GetManager().GetRemoteSessionInfo().RemoteRaceCode ?? string.Empty;

      if (!Values.ContainsKey(raceCode))
        return;
      
      // When the race or the name is unknown, the method returns without changes. Otherwise every
      // entry with that name in the current race is removed.
      if (Values[raceCode].All(x => x.Name != timingPointName))
        return;

      Values[raceCode].RemoveAll(x => x.Name == timingPointName);
    }
  }
  
  public static class TimingPointBannedManagerFactory
  {
    private static ITimingPointBannedManager _manager = new TimingPointBannedManager();

    public static ITimingPointBannedManager GetManager() => _manager;
    public static void SetManager(ITimingPointBannedManager newManager) => _manager = newManager;
  }
  
}
