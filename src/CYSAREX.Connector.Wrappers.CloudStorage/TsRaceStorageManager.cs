/*
 * Keeps one process-wide tag-read reader, created with the table-backed default; SetProvider
 * replaces it for every later caller.
 */
namespace CYSAREX.Connector.Wrappers.CloudStorage
{
    public static class TsRaceStorageManager
    {
        public static IRaceTagReadsProvider RaceTagReadsProvider = new RaceTagReadsProvider();

        public static void SetProvider(IRaceTagReadsProvider provider)
        {
            RaceTagReadsProvider = provider;
        }
    }
}
