/*
 * Start and stop contract that the factory hands out and TsConnector implements.
 */
namespace CYSAREX.Connector
{
    public interface ITsConnector
    {
        #region Start/Stop

        void Start();
        void Stop();

        #endregion
    }
}
