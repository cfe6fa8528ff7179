/*
 * Keeps start waves in a process-wide dictionary keyed by wave id, held by MemoryProvider, and
 * returns them newest first. All four operations take the same instance lock. The factory hands
 * out one shared manager that SetManager can replace.
 */
using System.Collections.Generic;
using System.Linq;
using CYSAREX.Connector.Providers.Wave;

namespace CYSAREX.Connector.Providers.Managers.Wave
{
  public class WaveManager : IWaveManager
  {
    private object ThisLock { get; } = new object();

    public void AddWave(WaveEntity wave)
    {
      lock (ThisLock)
      {
        // Indexer assignment, so adding a wave whose id already exists replaces the earlier entry
        // instead of throwing.
        MemoryProvider<Dictionary<int, WaveEntity>>.GetValue()[wave.WaveId] = wave;
      }
    }

    public void RemoveWave(WaveEntity wave)
    {
      lock (ThisLock)
      {
        // Only the id is used, and removing an id that is not present changes nothing.
        MemoryProvider<Dictionary<int, WaveEntity>>.GetValue().Remove(wave.WaveId);
      }
    }

    public void ClearWaves()
    {
      lock (ThisLock)
      {
        MemoryProvider<Dictionary<int, WaveEntity>>.GetValue().Clear();
      }
    }

    public List<WaveEntity> GetWaves()
    {
      lock (ThisLock)
      {
        // Builds a new list sorted by UtcMoment descending, so callers can iterate it after the
        // lock is released.
        return MemoryProvider<Dictionary<int, WaveEntity>>
          .GetValue()
          .Values
          .OrderByDescending(w => w.UtcMoment)
          .ToList();
      }
    }
  }

  public static class WaveManagerFactory
  {
    private static IWaveManager _manager = new WaveManager();

    public static IWaveManager GetManager() => _manager;
    public static void SetManager(IWaveManager newManager) => _manager = newManager;
  }
}
