/*
 * In-memory stand-in for the Service Bus client library, used off Windows in place of the
 * WindowsAzure.ServiceBus package. A message carries its body object and its properties; a
 * received message stays locked in its queue or subscription until Complete removes it.
 */
using System.Collections.Generic;

namespace Microsoft.ServiceBus.Messaging
{
    public sealed class BrokeredMessage
    {
        private readonly object _body;

        internal Entity Entity;
        internal long SequenceNumber;
        internal bool Locked;

        public BrokeredMessage(object serializableObject)
        {
            _body = serializableObject;
        }

        /// <summary>
        /// Subscription filters match on these.
        /// </summary>
        public IDictionary<string, object> Properties { get; } = new Dictionary<string, object>();

        public T GetBody<T>()
        {
            return (T)_body;
        }

        public void Complete()
        {
            lock (Broker.Sync) Entity.Messages.Remove(this);
        }

        /// <summary>
        /// Each subscription of a topic gets its own copy, so completing one leaves the others.
        /// </summary>
        internal BrokeredMessage Copy()
        {
            var copy = new BrokeredMessage(_body);
            foreach (var property in Properties)
                copy.Properties.Add(property);
            return copy;
        }
    }
}
