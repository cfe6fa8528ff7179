/*
 * In-memory stand-in for the Service Bus client library, used off Windows in place of the
 * WindowsAzure.ServiceBus package. NamespaceManager creates, finds and deletes the queues, topics
 * and subscriptions that Broker keeps for this process; the connection string is not read.
 */
using System.Threading.Tasks;
using Microsoft.ServiceBus.Messaging;

namespace Microsoft.ServiceBus
{
    public class NamespaceManager
    {
        public static NamespaceManager CreateFromConnectionString(string connectionString)
        {
            return new NamespaceManager();
        }

        public bool QueueExists(string path)
        {
            lock (Broker.Sync) return Broker.Queues.ContainsKey(path);
        }

        public Task<bool> QueueExistsAsync(string path)
        {
            return Task.FromResult(QueueExists(path));
        }

        /// <summary>
        /// Throws when the queue exists already, as the service does.
        /// </summary>
        public QueueDescription CreateQueue(QueueDescription description)
        {
            lock (Broker.Sync) Broker.Queues.Add(description.Path, new Entity());
            return description;
        }

        public Task DeleteQueueAsync(string path)
        {
            lock (Broker.Sync) Broker.Remove(Broker.Queues, path);
            return Task.CompletedTask;
        }

        public Task<bool> TopicExistsAsync(string path)
        {
            lock (Broker.Sync) return Task.FromResult(Broker.Topics.ContainsKey(path));
        }

        public Task CreateTopicAsync(TopicDescription description)
        {
            lock (Broker.Sync) Broker.Topics.Add(description.Path, new Topic());
            return Task.CompletedTask;
        }

        /// <summary>
        /// Deleting a topic deletes its subscriptions with it.
        /// </summary>
        public Task DeleteTopicAsync(string path)
        {
            lock (Broker.Sync) Broker.Remove(Broker.Topics, path);
            return Task.CompletedTask;
        }

        public Task<bool> SubscriptionExistsAsync(string topicPath, string name)
        {
            lock (Broker.Sync) return Task.FromResult(Broker.Topics.TryGetValue(topicPath, out var topic) && topic.Subscriptions.ContainsKey(name));
        }

        /// <summary>
        /// The subscription receives a copy of each message sent to the topic afterwards that the
        /// filter matches.
        /// </summary>
        public Task CreateSubscriptionAsync(string topicPath, string name, SqlFilter filter)
        {
            lock (Broker.Sync) Broker.Find(Broker.Topics, topicPath).Subscriptions.Add(name, new Subscription { Filter = filter });
            return Task.CompletedTask;
        }

        public Task DeleteSubscriptionAsync(string topicPath, string name)
        {
            lock (Broker.Sync) Broker.Remove(Broker.Find(Broker.Topics, topicPath).Subscriptions, name);
            return Task.CompletedTask;
        }
    }
}
