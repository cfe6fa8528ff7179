/*
 * Contract for the remote session record: read the RemoteSessionEntity, and update the enterprise,
 * a manual-disconnect flag, the current race code, the race list and a nullable use flag.
 */
using System.Collections.Generic;
using CYSAREX.Connector.Models;
using CYSAREX.Connector.Providers.RemoteSession;

namespace CYSAREX.Connector.Providers.Managers.RemoteSession
{
    public interface IRemoteSessionManager
    {
        RemoteSessionEntity GetRemoteSessionInfo();

        void UpdateEnterpriseInfo(string enterprise);

        void UpdateManualDisconnected(bool tryDisconnect);

        void UpdateRaceInfo(string raceCode);

        void UpdateRacesInfo(List<RaceInfo> races);

        void UpdateRemoteUseInfo(bool? remoteUse);
    }
}
