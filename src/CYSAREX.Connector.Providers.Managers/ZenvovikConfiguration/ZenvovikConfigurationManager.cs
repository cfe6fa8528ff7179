/*
 * Passes the results-service configuration straight through to its provider without checks or
 * copying, so whatever the provider stores and returns is exactly what GetConfiguration gives
 * back.
 */
using CYSAREX.Connector.Providers.ZenvovikConfiguration;

namespace CYSAREX.Connector.Providers.Managers.ZenvovikConfiguration
{
  public class ZenvovikConfigurationManager : IConfigurationManager<ZenvovikConfigurationEntity>
  {
    private static ZenvovikConfigurationEntity Value
    {
      get => ZenvovikConfigurationProvider.GetValue();
      set => ZenvovikConfigurationProvider.SetValue(value);
    }

    public ZenvovikConfigurationEntity GetConfiguration()
    {
      return Value;
    }
    
    public void SetConfiguration(ZenvovikConfigurationEntity newConfiguration)
    {
      // The value is handed on as is, including null or partially filled settings.
      Value = newConfiguration;
    }
  }
}
