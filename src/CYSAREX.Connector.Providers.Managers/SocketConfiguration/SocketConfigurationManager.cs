/*
 * Reads and writes the socket configuration straight through SocketConfigurationProvider, without
 * validating, defaulting or copying anything.
 */
using CYSAREX.Connector.Providers.SocketConfiguration;

namespace CYSAREX.Connector.Providers.Managers.SocketConfiguration
{
  public class SocketConfigurationManager : IConfigurationManager<SocketConfigurationEntity>
  {
    private static SocketConfigurationEntity Value
    {
      get => SocketConfigurationProvider.GetValue();
      set => SocketConfigurationProvider.SetValue(value);
    }

    public SocketConfigurationEntity GetConfiguration()
    {
      return Value;
    }

    public void SetConfiguration(SocketConfigurationEntity newConfiguration)
    {
      // Settings are stored unchecked, so null or partial values reach the provider unchanged.
      Value = newConfiguration;
    }
  }
}
