/*
 * Holds one shared exporter instance, created eagerly, which SetWrapper replaces for every later
 * GetWrapper caller.
 */
namespace CYSAREX.Connector.Wrappers.Copernico
{
	public class CopernicoChipsTimeWrapperManager
	{
		private static ICopernicoChipsTimeWrapper _wrapper = new CopernicoChipsTimeWrapper();
		public static ICopernicoChipsTimeWrapper GetWrapper()
		{
			return _wrapper;
		}

		public static void SetWrapper(ICopernicoChipsTimeWrapper newWrapper)
		{
			_wrapper = newWrapper;
		}
	}
}
