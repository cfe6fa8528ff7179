/*
 * Keeps one socket configuration manager for the whole program. GetManager returns it, and
 * SetManager swaps it for every later caller.
 */
using CYSAREX.Connector.Providers.SocketConfiguration;

namespace CYSAREX.Connector.Providers.Managers.SocketConfiguration{

  public static class SocketConfigurationManagerFactory
  {
    /// <summary>
    /// Initialised when the class is first used, so a manager is available before any SetManager
    /// call.
    /// </summary>
    private static IConfigurationManager<SocketConfigurationEntity> _manager =
      new SocketConfigurationManager();

    public static IConfigurationManager<SocketConfigurationEntity> GetManager()
    {
      return _manager;
    }

    public static void SetManager(IConfigurationManager<SocketConfigurationEntity> newManager)
    {
      _manager = newManager;
    }
  }
}
