/*
 * Keeps a single process-wide in-memory RacetecRaceEntity, starting as an empty instance.
 */
namespace CYSAREX.Connector.Providers.RacetecRace
{
    internal class RacetecRaceProvider : MemoryProvider<RacetecRaceEntity>
    {
    }
}
