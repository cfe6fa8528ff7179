/*
 * Contract for the Copernico session record: set its nullable use flag, its name and the sent and
 * total export counters, and read the CopernicoSessionEntity back.
 */
using CYSAREX.Connector.Providers.CopernicoSession;

namespace CYSAREX.Connector.Providers.Managers.CopernicoSession
{
    public interface ICopernicoSessionManager
    {
        void UpdateCopernicoUseInfo(bool? copernicoUse);
        void UpdateCopernicoName(string copernicoName);
        void UpdateCopernicoExportStats(long sent, long total);
        CopernicoSessionEntity GetCopernicoSessionInfo();
    }
}
