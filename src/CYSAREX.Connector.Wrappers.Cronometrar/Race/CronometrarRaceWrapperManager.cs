/*
 * Keeps a shared race wrapper that defaults to the database-backed one and can be replaced through
 * SetWrapper.
 */
namespace CYSAREX.Connector.Wrappers.Cronometrar.Race
{
    public class CronometrarRaceWrapperManager
    {
        private static ICronometrarRaceWrapper _wrapper = new CronometrarRaceWrapper();

        public static ICronometrarRaceWrapper GetWrapper()
        {
            return _wrapper;
        }

        public static void SetWrapper(ICronometrarRaceWrapper newWrapper)
        {
            _wrapper = newWrapper;
        }
    }
}
