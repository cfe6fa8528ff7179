/*
 * Tracks which outputs the current user session uses, and with which name, file or port, in one
 * UserSessionEntity held by MemoryProvider. Each update reads the entity, sets one pair of fields
 * and writes it back, so the other pairs keep their values.
 */
using CYSAREX.Connector.Providers.UserSession;

namespace CYSAREX.Connector.Providers.Managers.UserSession
{
  public class UserSessionManager : IUserSessionManager
  {
    private static UserSessionEntity Value
    {
      get => MemoryProvider<UserSessionEntity>.GetValue();
      set => MemoryProvider<UserSessionEntity>.SetValue(value);
    }

    public void UpdateRacetecSessionUserInfo(bool racetecUse, string racetecName)
    {
      // The edited entity is written back afterwards, so the change reaches MemoryProvider whether
      // GetValue returns the stored object or a copy. A null stored entity makes this line's
      // successors throw.
      var value = Value;

      value.RacetecUse = racetecUse;
      value.RacetecName = racetecName;

      Value = value;
    }

    public void UpdateCsvSessionUserInfo(bool csvUse, string csvFileName)
    {
      var value = Value;

      value.CsvUse = csvUse;
      value.CsvFileName = csvFileName;

      Value = value;
    }

    public void UpdateSocketSessionUserInfo(bool socketUse, string socketPort)
    {
      // The port is kept as a string exactly as given, with no parsing or range check.
      var value = Value;

      value.SocketUse = socketUse;
      value.SocketPort = socketPort;

      Value = value;
    }

    public void UpdateCronometrarSessionUserInfo(bool cronometrarUse, string cronometrarName)
    {
      var value = Value;

      value.CronometrarUse = cronometrarUse;
      value.CronometrarName = cronometrarName;

      Value = value;
    }

    public UserSessionEntity GetSessionUserInfo()
    {
      // Nothing is copied or defaulted here, so callers get whatever MemoryProvider returns.
      return Value;
    }
  }

  public static class UserSessionManagerFactory
  {
    private static IUserSessionManager _manager = new UserSessionManager();

    public static IUserSessionManager GetManager() => _manager;
    public static void SetManager(IUserSessionManager newManager) => _manager = newManager;
  }
}
