/*
 * Contract for the remote link. Login and Races report success as a bool, and connection calls
 * update the state that GetSession returns.
 */
using CYSAREX.Connector.Providers.RemoteSession;

namespace CYSAREX.Connector.Wrappers.Remote
{
    public interface IRemoteWrapper
    {
        void Connect(string race);

        void Disconnect();

        void ConnectionLost();

        void ConnectionOpen();

        void ConnectionClose();

        RemoteSessionEntity GetSession();

        bool Login(string email, string pass);

        bool Races(string enterpriseCode);
    }
}
