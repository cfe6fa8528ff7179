/*
 * Keeps a single process-wide in-memory remote session.
 */
namespace CYSAREX.Connector.Providers.RemoteSession
{
    internal class RemoteSessionProvider : MemoryProvider<RemoteSessionEntity>
    {
    }
}
