/*
 * Contract for reading the current race id, its name and its ordered timing point names.
 */
using System.Collections.Generic;

namespace CYSAREX.Connector.Wrappers.Racetec.Race
{
    public interface IRacetecRaceWrapper
    {
        string GetCurrentRaceId();

        string GetCurrentRaceName(string raceId);

        List<string> GetCurrentRaceTimingPoints(string raceId);
    }
}
