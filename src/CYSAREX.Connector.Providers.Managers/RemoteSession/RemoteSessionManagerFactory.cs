/*
 * Holds one remote session manager for the whole program. Other managers, such as the banned
 * timing point one, read the current race code through it.
 */
using CYSAREX.Connector.Providers.RemoteSession;

namespace CYSAREX.Connector.Providers.Managers.RemoteSession
{
  public static class RemoteSessionManagerFactory
  {
    private static IRemoteSessionManager _manager = new RemoteSessionManager();

    public static IRemoteSessionManager GetManager() => _manager;
    public static void SetManager(IRemoteSessionManager newManager) => _manager = newManager;
  }
}
