/*
 * Keeps the remote session in one RemoteSessionEntity in MemoryProvider. The session holds the
 * remote-use flag, the enterprise, the race list, the selected race and a manual-disconnect flag.
 * Each update sets its field or fields and writes the entity back.
 */
using System.Collections.Generic;
using System.Linq;
using CYSAREX.Connector.Models;
using CYSAREX.Connector.Providers.RemoteSession;

namespace CYSAREX.Connector.Providers.Managers.RemoteSession
{
  public class RemoteSessionManager : IRemoteSessionManager
  {
    private static RemoteSessionEntity Value
    {
      get => MemoryProvider<RemoteSessionEntity>.GetValue();
      set => MemoryProvider<RemoteSessionEntity>.SetValue(value);

    }

    public void UpdateRemoteUseInfo(bool? remoteUse)
    {
      var value = Value;
      value.RemoteUse = remoteUse;
      Value = value;
    }

    public void UpdateEnterpriseInfo(string enterprise)
    {
      var value = Value;
      value.Enterprise = enterprise;
      Value = value;
    }

    public void UpdateRacesInfo(List<RaceInfo> races)
    {
      var value = Value;
      value.Races = races;
      Value = value;
    }

    public void UpdateRaceInfo(string raceCode)
    {
      var value = Value;
      value.RemoteRaceCode = raceCode;
      // The name is looked up in the race list stored at this moment, so UpdateRacesInfo must have
      // set Races to a non-null list first. An unknown code gives an empty name, but the code
      // itself is still stored.
      value.RemoteRaceName = value.Races
        .FirstOrDefault(x => x.IdRace == raceCode)?
        .Name ?? string.Empty;
      Value = value;
    }

    public void UpdateManualDisconnected(bool tryDisconnect)
    {
      var value = Value;
      value.TryDisconnect = tryDisconnect;
      Value = value;
    }

    public RemoteSessionEntity GetRemoteSessionInfo()
    {
      return Value;
    }
  }
}
