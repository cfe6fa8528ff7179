/*
 * Contract behind ConnectionManager: store connections by Guid, look them up singly or by
 * predicate, remove one, and Dispose, which ConnectionManager implements by disposing every
 * handler.
 */
using System;
using System.Collections.Generic;
using CYSAREX.Connector.Providers.Connection;

namespace CYSAREX.Connector.Providers.Managers.Connection
{
    public interface IConnectionManager
    {
        void Dispose();
        ConnectionEntity GetConnection(Guid connectionId);
        void AddConnection(ConnectionEntity connection);
        void RemoveConnection(Guid connectionId);
        IEnumerable<ConnectionEntity> GetConnectionsByFilter(Func<ConnectionEntity, bool> filter);
    }
}
