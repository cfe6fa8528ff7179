/*
 * Tests of the Azure library's Service Bus part through its queue and topic wrappers, over the
 * in-memory Service Bus stand-in used off Windows: publishing, message handlers, queue length and
 * clearing, removal, topic subscriptions filtered by a message property or taking everything, and
 * the removal of a topic that was only published to.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using CYSAREX.Azure.ServiceBus;
using CYSAREX.Azure.ServiceBus.Queues;
using CYSAREX.Azure.ServiceBus.Topics;
using Microsoft.ServiceBus.Messaging;
using Xunit;

namespace CYSAREX.Connector.Tests.Azure
{
    /// <summary>
    /// Runs one after another with the other tests of this collection, since they share the
    /// configuration set in the constructor.
    /// </summary>
    [Collection("ServiceBus")]
    public class ServiceBusTests
    {
        /// <summary>
        /// Each test has its own queue or topic name, because xUnit builds a new instance per test:
        /// "azt-" plus 32 hex digits.
        /// </summary>
        private readonly string _name = "azt-" + Guid.NewGuid().ToString("N");

        public ServiceBusTests()
        {
            // Runs before every test. The tests below reach the bus only through this
            // configuration.
            ServiceBusConfiguration.Configure("Endpoint=sb://127.0.0.1/;SharedAccessKeyName=tests;SharedAccessKey=dGVzdHM=");
        }

        private class Queue : BaseQueue
        {
            public Queue(string name) : base(new QueueDescription(name))
            {
                // Set before any call on the queue. The queue test relies on it when it expects
                // "c" once and nothing after it.
                ReceiveAndDelete = true;
            }

            public Task Send(string body) => Publish(new BrokeredMessage(body));
        }

        private class Topic : BaseTopic
        {
            public Topic(string name, TopicFilter filter = null) : base(new TopicDescription(name), filter) { }

            /// <summary>
            /// The "kind" property is what the filter "kind = 'a'" below is matched against.
            /// </summary>
            public Task Send(string body, string kind) => Publish(new BrokeredMessage(body) { Properties = { ["kind"] = kind } });
        }

        private static Func<BrokeredMessage, Task> Into(BlockingCollection<string> received)
        {
            // Adapts the collection to a message handler. Each body is read as a string and added
            // to the collection, and the handler finishes at once.
            return message =>
            {
                received.Add(message.GetBody<string>());
                return Task.CompletedTask;
            };
        }

        private static string Next(BlockingCollection<string> received, int milliseconds = 5000)
        {
            // Waits up to the given time and returns null if nothing arrived. A short wait that
            // returns null shows that nothing more was delivered.
            return received.TryTake(out var body, milliseconds) ? body : null;
        }

        [Fact]
        public async Task AQueueCountsClearsDeliversAndIsRemoved()
        {
            var queue = new Queue(_name);
            await queue.Send("a");
            await queue.Send("b");
            // Both messages are counted while there is still no subscriber.
            Assert.Equal(2, await queue.CurrentLength());

            // Emptying the queue first means the handler subscribed next sees only "c", not "a" or
            // "b".
            await queue.Clear();
            var received = new BlockingCollection<string>();
            await queue.Subscribe(Into(received));
            await queue.Send("c");
            Assert.Equal("c", Next(received));
            Assert.Null(Next(received, 300));

            await queue.Remove();
            Assert.False(ServiceBusManager.GetServiceBusManager().QueueExists(_name));
        }

        [Fact]
        public async Task EachTopicSubscriptionGetsTheMessagesItsFilterMatches()
        {
            var all = new Topic(_name);
            var filter = new TopicFilter();
            filter.CreateFilter("KindA", "kind = 'a'");
            // Two wrappers over the same topic name: the one without a filter takes every message,
            // and the one with the KindA filter takes only messages whose kind is 'a'. Each
            // subscription gets its own copy.
            var kindA = new Topic(_name, filter);
            var toAll = new BlockingCollection<string>();
            var toKindA = new BlockingCollection<string>();
            await all.Subscribe(Into(toAll), receiveAndDelete: true);
            await kindA.Subscribe(Into(toKindA), receiveAndDelete: true);

            await all.Send("1", "a");
            await all.Send("2", "b");
            await all.Send("3", "a");
            // The unfiltered subscription gets all three messages in the order they were sent. The
            // filtered one gets "1" and "3" and then nothing.
            Assert.Equal(new[] { "1", "2", "3" }, new[] { Next(toAll), Next(toAll), Next(toAll) });
            Assert.Equal(new[] { "1", "3" }, new[] { Next(toKindA), Next(toKindA) });
            Assert.Null(Next(toKindA, 300));

            // Removing through the filtered wrapper takes away the whole topic, not just its
            // subscription.
            await kindA.Remove();
            Assert.False(await ServiceBusManager.GetServiceBusManager().TopicExistsAsync(_name));
        }

        [Fact]
        public async Task ATopicOnlyPublishedToIsRemoved()
        {
            var topic = new Topic(_name);
            // No subscription is ever made, so Remove has to handle a topic that has none.
            await topic.Send("1", "a");

            await topic.Remove();
            Assert.False(await ServiceBusManager.GetServiceBusManager().TopicExistsAsync(_name));
        }
    }
}
