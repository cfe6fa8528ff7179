/*
 * Keeps a single process-wide in-memory race entity, starting as an empty instance.
 */
namespace CYSAREX.Connector.Providers.CronometrarRace
{
    internal class CronometrarRaceProvider : MemoryProvider<CronometrarRaceEntity>
    {
    }
}
