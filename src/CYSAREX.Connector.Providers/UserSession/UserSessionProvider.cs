/*
 * Keeps a single process-wide in-memory user session.
 */
namespace CYSAREX.Connector.Providers.UserSession
{
    internal class UserSessionProvider : MemoryProvider<UserSessionEntity>
    {
    }
}
