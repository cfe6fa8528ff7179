/*
 * In-memory stand-in for the Service Bus client library, used off Windows in place of the
 * WindowsAzure.ServiceBus package. Broker holds this process's queues and topics by name (names
 * compare without case, as the service's do) under one lock, which receivers also wait on for new
 * messages. An Entity is a queue or a subscription: its messages in send order, each numbered.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Microsoft.ServiceBus.Messaging
{
    internal static class Broker
    {
        internal static readonly object Sync = new object();
        internal static readonly Dictionary<string, Entity> Queues = new Dictionary<string, Entity>(StringComparer.OrdinalIgnoreCase);
        internal static readonly Dictionary<string, Topic> Topics = new Dictionary<string, Topic>(StringComparer.OrdinalIgnoreCase);

        internal static T Find<T>(Dictionary<string, T> entities, string path)
        {
            if (!entities.TryGetValue(path, out var entity))
                throw new InvalidOperationException($"The messaging entity '{path}' could not be found.");
            return entity;
        }

        /// <summary>
        /// Wakes waiting receivers, so those on the removed entity fail instead of waiting on.
        /// </summary>
        internal static void Remove<T>(Dictionary<string, T> entities, string path)
        {
            Find(entities, path);
            entities.Remove(path);
            Monitor.PulseAll(Sync);
        }
    }

    internal class Entity
    {
        internal readonly List<BrokeredMessage> Messages = new List<BrokeredMessage>();
        private long _lastSequenceNumber;

        /// <summary>
        /// Called under Broker.Sync.
        /// </summary>
        internal void Add(BrokeredMessage message)
        {
            message.Entity = this;
            message.SequenceNumber = ++_lastSequenceNumber;
            Messages.Add(message);
            Monitor.PulseAll(Broker.Sync);
        }
    }

    internal class Subscription : Entity
    {
        internal SqlFilter Filter;
    }

    internal class Topic
    {
        internal readonly Dictionary<string, Subscription> Subscriptions = new Dictionary<string, Subscription>(StringComparer.OrdinalIgnoreCase);
    }
}
