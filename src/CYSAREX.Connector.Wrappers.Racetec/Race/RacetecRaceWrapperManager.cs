/*
 * Holds one process-wide race wrapper, created eagerly; SetWrapper replaces it, and GetWrapper
 * returns whatever was last set.
 */
namespace CYSAREX.Connector.Wrappers.Racetec.Race
{
    public class RacetecRaceWrapperManager
    {
        private static IRacetecRaceWrapper _wrapper = new RacetecRaceWrapper();

        public static IRacetecRaceWrapper GetWrapper()
        {
            return _wrapper;
        }

        public static void SetWrapper(IRacetecRaceWrapper newWrapper)
        {
            _wrapper = newWrapper;
        }
    }
}
