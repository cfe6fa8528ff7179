/*
 * Holds one process-wide chip-time wrapper, created eagerly; SetWrapper replaces it, and
 * GetWrapper returns whatever was last set.
 */
namespace CYSAREX.Connector.Wrappers.Racetec.ChipsTime
{
    public class RacetecChipsTimeWrapperManager
    {
        private static IRacetecChipsTimeWrapper _wrapper = new RacetecChipsTimeWrapper();

        public static IRacetecChipsTimeWrapper GetWrapper()
        {
            return _wrapper;
        }

        public static void SetWrapper(IRacetecChipsTimeWrapper newWrapper)
        {
            _wrapper = newWrapper;
        }
    }
}
