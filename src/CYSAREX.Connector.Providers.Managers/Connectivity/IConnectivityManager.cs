/*
 * Contract for reading and setting a single internet-available flag.
 */
namespace CYSAREX.Connector.Providers.Managers.Connectivity
{
    public interface IConnectivityManager
    {
        bool GetInternetState();
        void SetInternetState(bool newState);
    }
}
