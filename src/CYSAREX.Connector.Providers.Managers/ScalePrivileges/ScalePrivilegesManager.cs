/*
 * Answers whether scale privileges are allowed by reading ScalePrivilegesProvider on every call,
 * with no caching. The factory keeps one replaceable instance.
 */
namespace CYSAREX.Connector.Providers.Managers.ScalePrivileges
{
  using Providers.ScalePrivileges;

  public class ScalePrivilegesManager : IScalePrivilegesManager
  {
    public bool ScalePrivilegesAllowed()
    {
      return ScalePrivilegesProvider.GetValue();
    }
  }

  public static class ScalePrivilegesManagerFactory
  {
    private static IScalePrivilegesManager _manager = new ScalePrivilegesManager();

    public static IScalePrivilegesManager GetManager() => _manager;

    public static void SetManager(IScalePrivilegesManager newManager) => _manager = newManager;
  }
}
