/*
 * In-memory stand-in for the Service Bus client library, used off Windows in place of the
 * WindowsAzure.ServiceBus package. QueueClient sends to and receives from a queue, TopicClient
 * sends a copy to each subscription whose filter matches, and SubscriptionClient receives from one
 * subscription. A receive locks the first unlocked message, waiting for one up to the given time;
 * a peek walks every message once per client, locked or not; the message pump receives in a loop
 * until the client is closed.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Microsoft.ServiceBus.Messaging
{
    public class OnMessageOptions
    {
        public bool AutoComplete { get; set; } = true;

        /// <summary>
        /// Locks do not expire here, so there is nothing to renew.
        /// </summary>
        public TimeSpan AutoRenewTimeout { get; set; }
    }

    public abstract class MessageClientEntity
    {
        public bool IsClosed { get; private set; }

        /// <summary>
        /// Wakes this client's waiting receives, which then return null.
        /// </summary>
        public Task CloseAsync()
        {
            lock (Broker.Sync)
            {
                IsClosed = true;
                Monitor.PulseAll(Broker.Sync);
            }
            return Task.CompletedTask;
        }
    }

    public abstract class MessageReceiverClient : MessageClientEntity
    {
        private long _lastPeekedSequenceNumber;

        internal abstract Entity GetEntity();

        public Task<BrokeredMessage> ReceiveAsync(TimeSpan serverWaitTime)
        {
            return Task.Run(() =>
            {
                var deadline = DateTime.UtcNow + serverWaitTime;
                lock (Broker.Sync)
                {
                    while (!IsClosed)
                    {
                        var message = GetEntity().Messages.FirstOrDefault(m => !m.Locked);
                        if (message != null)
                        {
                            message.Locked = true;
                            return message;
                        }
                        var left = deadline - DateTime.UtcNow;
                        if (left <= TimeSpan.Zero)
                            break;
                        Monitor.Wait(Broker.Sync, left);
                    }
                    return null;
                }
            });
        }

        public Task<BrokeredMessage> PeekAsync()
        {
            lock (Broker.Sync)
            {
                var message = GetEntity().Messages.FirstOrDefault(m => m.SequenceNumber > _lastPeekedSequenceNumber);
                if (message != null)
                    _lastPeekedSequenceNumber = message.SequenceNumber;
                return Task.FromResult(message);
            }
        }

        /// <summary>
        /// Hands each received message to the callback, one at a time, and completes it afterwards
        /// when AutoComplete is set. A message whose callback throws stays locked. The pump ends when
        /// the client is closed or its queue or subscription is deleted.
        /// </summary>
        public void OnMessageAsync(Func<BrokeredMessage, Task> callback, OnMessageOptions options)
        {
            Task.Run(async () =>
            {
                while (!IsClosed)
                {
                    var message = await ReceiveAsync(TimeSpan.FromSeconds(1));
                    if (message == null)
                        continue;
                    try
                    {
                        await callback(message);
                        if (options.AutoComplete)
                            message.Complete();
                    }
                    catch (Exception)
                    {
                    }
                }
            });
        }
    }

    public class QueueClient : MessageReceiverClient
    {
        private readonly string _path;

        private QueueClient(string path)
        {
            _path = path;
        }

        public static QueueClient CreateFromConnectionString(string connectionString, string path)
        {
            return new QueueClient(path);
        }

        internal override Entity GetEntity()
        {
            return Broker.Find(Broker.Queues, _path);
        }

        public Task SendAsync(BrokeredMessage message)
        {
            lock (Broker.Sync) GetEntity().Add(message);
            return Task.CompletedTask;
        }
    }

    public class SubscriptionClient : MessageReceiverClient
    {
        private readonly string _topicPath;
        private readonly string _name;

        private SubscriptionClient(string topicPath, string name)
        {
            _topicPath = topicPath;
            _name = name;
        }

        public static SubscriptionClient CreateFromConnectionString(string connectionString, string topicPath, string name)
        {
            return new SubscriptionClient(topicPath, name);
        }

        internal override Entity GetEntity()
        {
            return Broker.Find(Broker.Find(Broker.Topics, _topicPath).Subscriptions, _name);
        }
    }

    public class TopicClient : MessageClientEntity
    {
        private readonly string _path;

        private TopicClient(string path)
        {
            _path = path;
        }

        public static TopicClient CreateFromConnectionString(string connectionString, string path)
        {
            return new TopicClient(path);
        }

        public Task SendAsync(BrokeredMessage message)
        {
            lock (Broker.Sync)
            {
                foreach (var subscription in Broker.Find(Broker.Topics, _path).Subscriptions.Values.Where(s => s.Filter.Match(message)))
                    subscription.Add(message.Copy());
            }
            return Task.CompletedTask;
        }
    }
}
