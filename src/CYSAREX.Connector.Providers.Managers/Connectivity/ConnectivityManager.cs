/*
 * Stores one internet-available flag through MemoryProvider<bool>. The property is static, so all
 * instances share the value, and nothing here probes the network.
 */
namespace CYSAREX.Connector.Providers.Managers.Connectivity
{
    public class ConnectivityManager : IConnectivityManager
    {
        private static bool state
        {
            get => MemoryProvider<bool>.GetValue();
            set => MemoryProvider<bool>.SetValue(value);
        }

        public bool GetInternetState()
        {
            return state;
        }

        public void SetInternetState(bool newState)
        {
            state = newState;
        }
    }
}
