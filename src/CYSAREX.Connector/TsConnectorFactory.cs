/*
 * Holds one shared connector, creating a TsConnector on first request unless another instance was
 * set first.
 */
namespace CYSAREX.Connector
{
    public static class TsConnectorFactory
    {
        private static ITsConnector _instance;

        public static ITsConnector GetInstance() => _instance ?? (_instance = new TsConnector());
        public static void SetInstance(ITsConnector newInstance) => _instance = newInstance;
    }
}
