/*
 * Stores the current Cronometrar race in the static MemoryProvider slot for CronometrarRaceEntity,
 * so GetRace through any instance returns what the last SetRace stored.
 */
using CYSAREX.Connector.Providers.CronometrarRace;

namespace CYSAREX.Connector.Providers.Managers.CronometrarRace
{
    public class CronometrarRaceManager : ICronometrarRaceManager
    {
        private static CronometrarRaceEntity Value { get => MemoryProvider<CronometrarRaceEntity>.GetValue(); set => MemoryProvider<CronometrarRaceEntity>.SetValue(value); }

        public CronometrarRaceEntity GetRace()
        {
            return Value;
        }

        public void SetRace(CronometrarRaceEntity data)
        {
            Value = data;
        }
    }
}
