/*
 * Exposes CreateLocalConnectionAction and defines its argument: the reader's host and the timing
 * point for the new local connection.
 */
using System;

namespace CYSAREX.Connector.Actions.Connection
{
    public class CreateLocalConnectionActionFactory : BaseActionWithArgumentManager<CreateLocalConnectionAction, CreateLocalConnectionActionArguments>
    {
    }

    public class CreateLocalConnectionActionArguments
    {
        public string Host { get; }
        public Guid TimingPointId { get; }

        public CreateLocalConnectionActionArguments(string host, Guid timingPointId)
        {
            Host = host;
            TimingPointId = timingPointId;
        }
    }
}
