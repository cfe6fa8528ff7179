/*
 * Contract for reading and replacing the current RacetecRaceEntity as a whole.
 */
using CYSAREX.Connector.Providers.RacetecRace;

namespace CYSAREX.Connector.Providers.Managers.RacetecRace
{
    public interface IRacetecRaceManager
    {
        RacetecRaceEntity GetRace();

        void SetRace(RacetecRaceEntity data);
    }
}
