/*
 * Keeps a process-wide in-memory list of connections.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace CYSAREX.Connector.Providers.Connection
{
    internal class ConnectionProvider : MemoryProvider<List<ConnectionEntity>>
    {
    }
}
