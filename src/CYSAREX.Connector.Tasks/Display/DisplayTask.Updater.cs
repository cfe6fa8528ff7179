/*
 * The display's content, sent each tick through Update: the exporters' user session, the timing
 * points with their stats, the devices, the remote session state, the discoveries, the banned
 * devices, the waves, the chip batteries and Copernico's state. For the two connection states only
 * the current one is sent; its siblings lose their history so a return to them is sent at once.
 */
using System.Linq;
using CYSAREX.Connector.Events;
using CYSAREX.Connector.Providers.Managers.ChipBattery;
using CYSAREX.Connector.Providers.Managers.CopernicoSession;
using CYSAREX.Connector.Providers.Managers.Device;
using CYSAREX.Connector.Providers.Managers.DeviceBanned;
using CYSAREX.Connector.Providers.Managers.Discovery;
using CYSAREX.Connector.Providers.Managers.RemoteSession;
using CYSAREX.Connector.Providers.Managers.TimingPoint;
using CYSAREX.Connector.Providers.Managers.UserSession;
using CYSAREX.Connector.Providers.Managers.Wave;

namespace CYSAREX.Connector.Tasks.Display
{
    public partial class DisplayTask
    {
        private void DisplayUpdater()
        {
            Update(DisplayMessageType.OnSessionUserInfoMessage, UserSessionManagerFactory.GetManager().GetSessionUserInfo());
            Update(DisplayMessageType.OnTimingPointMessage, TimingPointManagerFactory.GetManager().GetTimingPoints());
            Update(DisplayMessageType.OnPointsMessage, DeviceManagerFactory.GetManager().GetDeviceByFilter(x => true).ToList());

            var remoteSession = RemoteSessionManagerFactory.GetManager().GetRemoteSessionInfo();
            UpdateState(remoteSession,
                remoteSession.IsConnectionLost ? DisplayMessageType.OnLostConnectionRemote
                : remoteSession.IsRemoteConnected ? DisplayMessageType.OnConnectedRemote
                : DisplayMessageType.OnDisconnectedRemote,
                DisplayMessageType.OnConnectedRemote, DisplayMessageType.OnDisconnectedRemote, DisplayMessageType.OnLostConnectionRemote);

            Update(DisplayMessageType.OnDiscoveries, DiscoveryManagerFactory.GetManager().GetDiscoveries());
            Update(DisplayMessageType.OnBanned, DeviceBannedManagerFactory.GetManager().GetIgnored());
            Update(DisplayMessageType.OnWaves, WaveManagerFactory.GetManager().GetWaves());
            Update(DisplayMessageType.OnChipBatteries, ChipBatteryManagerFactory.GetManager().GetChipBatteries());

            var copernicoSession = CopernicoSessionManagerFactory.GetManager().GetCopernicoSessionInfo();
            UpdateState(copernicoSession,
                copernicoSession.IsConnectionLost ? DisplayMessageType.OnLostConnectionCopernico
                : copernicoSession.IsInUse ? DisplayMessageType.OnConnectedCopernico
                : DisplayMessageType.OnDisconnectedCopernico,
                DisplayMessageType.OnConnectedCopernico, DisplayMessageType.OnDisconnectedCopernico, DisplayMessageType.OnLostConnectionCopernico);
        }

        private void UpdateState(object content, DisplayMessageType current, params DisplayMessageType[] states)
        {
            states.Where(x => x != current).ToList().ForEach(RemoveHistory);
            Update(current, content);
        }
    }
}
