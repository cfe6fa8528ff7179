/*
 * Keeps the shared list of open reader connections, reached through MemoryProvider, and adds,
 * finds and filters entries under a lock. RemoveConnection and Dispose both dispose each
 * connection's Handler before dropping the entry, so adding a connection passes its handler's
 * lifetime to this manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CYSAREX.Connector.Providers.Connection;

namespace CYSAREX.Connector.Providers.Managers.Connection
{
    public class ConnectionManager : IConnectionManager
    {
        private static object ThisLock { get; } = new object();

        /// <summary>
        /// This is static, so every instance reads and writes the same MemoryProvider value rather
        /// than a list of its own.
        /// </summary>
        private static List<ConnectionEntity> Values
        {
            get => MemoryProvider<List<ConnectionEntity>>.GetValue();
            set => MemoryProvider<List<ConnectionEntity>>.SetValue(value);
        }

        public ConnectionManager()
        {
        }

        /// <summary>
        /// There is no duplicate check: two entries with one Id are both kept, and lookup and
        /// removal act on the first.
        /// </summary>
        public void AddConnection(ConnectionEntity connection)
        {
            lock (ThisLock)
            {
                Values.Add(connection);
            }
        }

        public void RemoveConnection(Guid connectionId)
        {
            lock (ThisLock)
            {
                // An unknown id gives null here, so the null-conditional call skips Dispose and
                // Remove finds nothing.
                ConnectionEntity connection = GetConnection(connectionId);
                connection?.Handler?.Dispose();
                Values.Remove(connection);
            }
        }

        public IEnumerable<ConnectionEntity> GetConnectionsByFilter(Func<ConnectionEntity, bool> filter)
        {
            IEnumerable<ConnectionEntity> response;
            lock (ThisLock)
            {
                // A null filter returns every connection. The result is copied here, under the
                // lock, so callers never enumerate the shared list itself.
                response = (filter != null ? Values.Where(filter) : Values).ToList();
            }
            return response;
        }

        public ConnectionEntity GetConnection(Guid connectionId)
        {
            lock (ThisLock)
            {
                return Values.FirstOrDefault(x => x.Id == connectionId);
            }
        }

        public void Dispose()
        {
            lock (ThisLock)
            {
                Values.ForEach(x =>
                {
                    // Exceptions are swallowed so that one failing handler does not stop the
                    // others from being disposed before Clear.
                    try
                    {
                        x?.Handler?.Dispose();
                    }
                    catch
                    {
                        // ignored
                    }
                });
                Values.Clear();
            }
        }
    }
}
