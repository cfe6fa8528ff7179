/*
 * Contract for the user session record: read the UserSessionEntity and, for CSV, Racetec, socket
 * or Cronometrar, set a use flag together with a file name, name or port string.
 */
using CYSAREX.Connector.Providers.UserSession;

namespace CYSAREX.Connector.Providers.Managers.UserSession
{
    public interface IUserSessionManager
    {
        UserSessionEntity GetSessionUserInfo();
        void UpdateCsvSessionUserInfo(bool csvUse, string csvFileName);
        void UpdateRacetecSessionUserInfo(bool racetecUse, string racetecName);
        void UpdateSocketSessionUserInfo(bool socketUse, string socketPort);
        void UpdateCronometrarSessionUserInfo(bool cronometrarUse, string cronometrarName);
    }
}
