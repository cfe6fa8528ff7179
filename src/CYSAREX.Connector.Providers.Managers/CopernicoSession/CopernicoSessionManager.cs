/*
 * Keeps the Copernico session state in the static MemoryProvider slot for CopernicoSessionEntity.
 * Each update reads the entity, changes only its own fields and writes it back, so the other
 * fields keep their values.
 */
using CYSAREX.Connector.Providers.CopernicoSession;

namespace CYSAREX.Connector.Providers.Managers.CopernicoSession
{
    public class CopernicoSessionManager : ICopernicoSessionManager
    {
        private static CopernicoSessionEntity Value { get => MemoryProvider<CopernicoSessionEntity>.GetValue(); set => MemoryProvider<CopernicoSessionEntity>.SetValue(value); }

        public void UpdateCopernicoUseInfo(bool? copernicoUse)
        {
            // Read-change-write: the stored entity is fetched, one field is set, and it is stored
            // again through the setter.
            var value = Value;
            value.CopernicoUse = copernicoUse;
            Value = value;
        }

        public void UpdateCopernicoName(string copernicoName)
        {
            var value = Value;
            value.CopernicoName = copernicoName;
            Value = value;
        }

        public void UpdateCopernicoExportStats(long sent, long total)
        {
            var value = Value;
            // Sent and Total are set together, so a reader gets both counters from the same
            // update.
            value.Sent = sent;
            value.Total = total;
            Value = value;
        }

        public CopernicoSessionEntity GetCopernicoSessionInfo()
        {
            return Value;
        }
    }
}
