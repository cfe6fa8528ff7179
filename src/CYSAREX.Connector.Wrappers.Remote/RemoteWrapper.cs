/*
 * Keeps the shared remote session in step with login, race loading and connection events. Every
 * method fetches the session manager from RemoteSessionManagerFactory on each call and writes
 * straight to it, so nothing is cached here. Login stores the enterprise code, Races fills the
 * race list, and Connect records the chosen race before running the connection action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYSAREX.Connector.Actions;
using CYSAREX.Connector.Actions.Connection;
using CYSAREX.Connector.Models;
using CYSAREX.Connector.Providers.Managers.RemoteSession;
using CYSAREX.Connector.Providers.RemoteSession;
using CYSAREX.Connector.Providers.Managers.ZenvovikConfiguration;
using CYSAREX.Connector.Wrappers.TsCloudClient;
using CYSAREX.Connector.TsCloudClient.v1;
using CYSAREX.Connector.Providers.ZenvovikConfiguration;

namespace CYSAREX.Connector.Wrappers.Remote
{
    public class RemoteWrapper : IRemoteWrapper
    {
        /// <summary>
        /// Resets the session to no races, an empty enterprise and remote use false, so GetSession
        /// has a known starting state.
        /// </summary>
        public RemoteWrapper()
        {
            var manager = RemoteSessionManagerFactory.GetManager();
            manager.UpdateRacesInfo(new List<RaceInfo>());
            manager.UpdateEnterpriseInfo(string.Empty);
            manager.UpdateRemoteUseInfo(false);
        }

        public void Connect(string race)
        {
            var manager = RemoteSessionManagerFactory.GetManager();
            // The flag is cleared and the race stored before the connection action executes.
            manager.UpdateManualDisconnected(false);
            manager.UpdateRaceInfo(race);
            BaseActionManager<CreateRemoteConnectionAction>.GetAction().Execute();
        }

        public void Disconnect()
        {
            var manager = RemoteSessionManagerFactory.GetManager();
            // The flag is set before the connection is removed. Afterwards the enterprise, race
            // list and race are all cleared, so Login and Races must run again before the next
            // Connect.
            manager.UpdateManualDisconnected(true);
            BaseActionManager<RemoveRemoteConnectionAction>.GetAction().Execute();
            SetEnterprise(string.Empty);
            SetRaces(new List<RaceOutput>());
            manager.UpdateRaceInfo(string.Empty);
        }

        public void ConnectionLost()
        {
            // Remote use is three-state: null means lost, true means open and false means closed.
            RemoteSessionManagerFactory.GetManager().UpdateRemoteUseInfo(null);
        }

        public void ConnectionOpen()
        {
            RemoteSessionManagerFactory.GetManager().UpdateRemoteUseInfo(true);
        }
        
        public void ConnectionClose()
        {
            RemoteSessionManagerFactory.GetManager().UpdateRemoteUseInfo(false);
        }

        private void SetEnterprise(string enterprise)
        {
            RemoteSessionManagerFactory.GetManager().UpdateEnterpriseInfo(enterprise);
        }

        private void SetRaces(List<RaceOutput> races)
        {
            // A missing Date becomes DateTime.MinValue and a missing NumAtletas becomes 0. For
            // example, a race with neither value is stored as (IdRace, Name, DateTime.MinValue,
            // 0).
            RemoteSessionManagerFactory.GetManager().UpdateRacesInfo(races.Select(x => new RaceInfo(x.IdRace, x.Name, x.Date ?? DateTime.MinValue, x.NumAtletas ?? 0)).ToList());
        }

        public RemoteSessionEntity GetSession()
        {
            return RemoteSessionManagerFactory.GetManager().GetRemoteSessionInfo();
        }

        public bool Login(string email, string pass)
        {
            try
            {
                // Any exception, including a null response, is turned into a false result. If
                // SetConfiguration throws, the enterprise stored just before it stays set.
                var response =  TsCloudClientWrapperFactory.GetWrapper().DoLogin(new LoginEntry { Email = email, Pass = pass });

                SetEnterprise(response.Enterprise);

                ZenvovikConfigurationManagerFactory.GetManager().SetConfiguration(new ZenvovikConfigurationEntity { SmPass = pass, SmUser = email });
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        public bool Races(string enterpriseCode)
        {
            try
            {
                // On failure the previously stored race list is left unchanged.
                var response = TsCloudClientWrapperFactory.GetWrapper().GetRaces(enterpriseCode);

                SetRaces(response);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

    }
}
