/*
 * Holds one shared chip-time wrapper instance, which SetWrapper can replace for every later
 * GetWrapper caller.
 */
namespace CYSAREX.Connector.Wrappers.Cronometrar.ChipsTime
{
    public class CronometrarChipsTimeWrapperManager
    {
        private static ICronometrarChipsTimeWrapper _wrapper = new CronometrarChipsTimeWrapper();

        public static ICronometrarChipsTimeWrapper GetWrapper()
        {
            return _wrapper;
        }

        public static void SetWrapper(ICronometrarChipsTimeWrapper newWrapper)
        {
            _wrapper = newWrapper;
        }
    }
}
