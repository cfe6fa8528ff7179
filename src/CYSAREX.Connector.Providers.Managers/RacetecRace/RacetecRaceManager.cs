/*
 * Stores the current Racetec race in the static MemoryProvider slot for RacetecRaceEntity, so
 * GetRace through any instance returns whatever the last SetRace stored there.
 */
using CYSAREX.Connector.Providers.Managers.RacetecRace;
using CYSAREX.Connector.Providers.RacetecRace;

namespace CYSAREX.Connector.Providers.Managers.RacetecRace
{
    public class RacetecRaceManager : IRacetecRaceManager
    {
        private static RacetecRaceEntity Value { get => MemoryProvider<RacetecRaceEntity>.GetValue(); set => MemoryProvider<RacetecRaceEntity>.SetValue(value); }

        public RacetecRaceEntity GetRace()
        {
            return Value;
        }

        public void SetRace(RacetecRaceEntity data)
        {
            Value = data;
        }
    }
}
