/*
 * Holds the single language configuration manager. Whichever manager is set here decides how
 * language changes are applied and stored.
 */
using CYSAREX.Connector.Providers.LangConfiguration;

namespace CYSAREX.Connector.Providers.Managers.LangConfiguration
{
  public static class LangConfigurationManagerFactory
  { 
    private static IConfigurationManager<LangConfigurationEntity> _manager = new LangConfigurationManager();

    public static IConfigurationManager<LangConfigurationEntity> GetManager() => _manager;
    public static void SetManager(IConfigurationManager<LangConfigurationEntity> newManager) => _manager = newManager;
  }
}
