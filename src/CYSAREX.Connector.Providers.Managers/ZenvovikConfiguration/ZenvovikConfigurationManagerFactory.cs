/*
 * Holds the single results-service configuration manager the program uses. GetManager returns it,
 * and SetManager replaces it for every later caller.
 */
using CYSAREX.Connector.Providers.ZenvovikConfiguration;

namespace CYSAREX.Connector.Providers.Managers.ZenvovikConfiguration
{
  public static class ZenvovikConfigurationManagerFactory
  { 
    /// <summary>
    /// Created when the class is first used, so GetManager returns a manager even if SetManager is
    /// never called.
    /// </summary>
    private static IConfigurationManager<ZenvovikConfigurationEntity> _manager = new ZenvovikConfigurationManager();

    public static IConfigurationManager<ZenvovikConfigurationEntity> GetManager() => _manager;
    public static void SetManager(IConfigurationManager<ZenvovikConfigurationEntity> newManager) => _manager = newManager;
  }
}
