/*
 * Records the latest battery level reported for each MAC address found in tag-read payloads, and
 * lists the entries weakest first. ProcessChipBattery reads the address and power level from the
 * payload, keeps a newer reading over an older one, and invalidates a cached sorted list.
 * GetChipBatteries rebuilds that cache on demand. The dictionary lives in MemoryProvider, and the
 * cache and the dictionary always change together under one lock.
 */
using System.Collections.Generic;
using System.Linq;
using CYSAREX.Connector.Models;
using CYSAREX.Connector.Providers.ChipBattery;

namespace CYSAREX.Connector.Providers.Managers.ChipBattery
{
  public class ChipBatteryManager : IChipBatteryManager
  {
    /// <summary>
    /// Sorted view of the dictionary. Null means stale, and every write sets it back to null so
    /// that the next read sorts again.
    /// </summary>
    private List<ChipBatteryEntity> _orderedEntities = null;

    private object ThisLock { get; } = new object();

    public void ProcessChipBattery(TagReadTsModel tagRead)
    {
      // Reads are silently ignored when they have no payload, lack either key, or carry a
      // non-integer power level.
      if (tagRead.Payload == null ||
          !tagRead.Payload.TryGetValue("_tsrex_macaddress", out string macAddress) ||
          !tagRead.Payload.TryGetValue("_tsrex_powerlevel", out string powerLevelStr) ||
          !int.TryParse(powerLevelStr, out int powerLevel))
      {
        return;
      }

      lock (ThisLock)
      {
        var values = MemoryProvider<Dictionary<string, ChipBatteryEntity>>.GetValue();

        if (values.TryGetValue(macAddress, out ChipBatteryEntity oldEntity))
        {
          // An existing entry is kept when the new read is not strictly newer, or when it reports
          // level 0. For example, with 40 stored at 10:00, a 09:59 read of 20 is dropped, and so
          // is a 10:01 read of 0. A first read for an address is stored even at level 0.
          if (oldEntity.UtcMoment >= tagRead.UtcMoment || powerLevel == 0)
          {
            return;
          }
        }

        values[macAddress] = new ChipBatteryEntity(
          tagRead.Chip,
          powerLevel,
          tagRead.TimingPoint,
          tagRead.Moment,
          tagRead.UtcMoment
        );

        _orderedEntities = null;
      }
    }

    public void ClearAll()
    {
      lock (ThisLock)
      {
        MemoryProvider<Dictionary<string, ChipBatteryEntity>>.GetValue().Clear();
        _orderedEntities = null;
      }
    }

    public List<ChipBatteryEntity> GetChipBatteries()
    {
      lock (ThisLock)
      {
        // Returns the cached list object itself, so every caller shares it until the next write.
        // It is sorted by battery level ascending, with ties broken by padded chip number.
        return _orderedEntities ?? (_orderedEntities = MemoryProvider<Dictionary<string, ChipBatteryEntity>>
            .GetValue()
            .Values
            .OrderBy(e => e.BatteryLevel)
            .ThenBy(e => e.PaddedChipNumber)
            .ToList());
      }
    }
  }

  public static class ChipBatteryManagerFactory
  {
    private static IChipBatteryManager _manager = new ChipBatteryManager();

    public static IChipBatteryManager GetManager() => _manager;
    public static void SetManager(IChipBatteryManager newManager) => _manager = newManager;
  }
}
