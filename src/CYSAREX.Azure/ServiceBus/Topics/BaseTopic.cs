/*
 * Wraps one Service Bus topic together with one subscription owned by this instance. Construction
 * makes sure the topic exists, Subscribe creates the filtered subscription and starts a message
 * pump, UnSubscribe closes the pump and deletes the subscription, and Publish sends through a topic
 * client created on demand. Clear and CurrentLength read through the subscription client, so
 * Subscribe must have run on the same instance first. Remove deletes the subscription, if there is
 * one, and then the whole topic.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using Microsoft.ServiceBus.Messaging;

namespace CYSAREX.Azure.ServiceBus.Topics
{
    public class BaseTopic : ITopic
    {
        private readonly Microsoft.ServiceBus.NamespaceManager _serviceBusManager;

        private TopicClient _serviceBusTopicClient;

        private SubscriptionClient _serviceBusTopicSubscriptionClient;

        private readonly string _topicName;
        /// <summary>
        /// A fresh GUID per instance makes the subscription name unique, so two instances on the
        /// same topic each receive their own copy of every matching message.
        /// </summary>
        private readonly Guid _topicGuid;

        private readonly TopicFilter _topicFilter;

        private readonly ConcurrentQueue<BrokeredMessage> _toPublish = new ConcurrentQueue<BrokeredMessage>();

        /// <summary>
        /// Blocks on the existence check and the creation, so the constructor returns only once the
        /// topic exists.
        /// </summary>
        public BaseTopic(TopicDescription topicDescription, TopicFilter filter = null)
        {
            _topicGuid = Guid.NewGuid();
            _topicName = topicDescription.Path;
            _topicFilter = filter ?? new TopicFilter();
            _serviceBusManager = ServiceBusManager.GetServiceBusManager();

            if (!_serviceBusManager.TopicExistsAsync(_topicName).Result)
                _serviceBusManager.CreateTopicAsync(topicDescription).Wait();
        }


        /// <summary>
        /// The filter is applied only when the subscription is created; an existing subscription
        /// keeps its rules. With AutoComplete off the handler must complete each message itself,
        /// and message locks are renewed for up to one minute.
        /// </summary>
        public async Task Subscribe(Func<BrokeredMessage, Task> onMessageAction, bool receiveAndDelete = false)
        {
            if (!_serviceBusManager.SubscriptionExistsAsync(_topicName, GetSubscriptionName()).Result)
                await _serviceBusManager.CreateSubscriptionAsync(_topicName, GetSubscriptionName(), _topicFilter.Filter);

            // A second Subscribe ends the pump of the first before it starts its own.
            if (_serviceBusTopicSubscriptionClient != null && !_serviceBusTopicSubscriptionClient.IsClosed)
                await _serviceBusTopicSubscriptionClient.CloseAsync();

            _serviceBusTopicSubscriptionClient = SubscriptionClient.CreateFromConnectionString(
                ServiceBusConfiguration.ServiceBusConnectionString, _topicName, GetSubscriptionName());
            _serviceBusTopicSubscriptionClient.OnMessageAsync(onMessageAction, new OnMessageOptions
            {
                AutoComplete = receiveAndDelete,
                AutoRenewTimeout = TimeSpan.FromMinutes(1)
            });
        }

        public async Task UnSubscribe()
        {
            if (_serviceBusTopicSubscriptionClient != null && !_serviceBusTopicSubscriptionClient.IsClosed)
                await _serviceBusTopicSubscriptionClient.CloseAsync();

            if (_serviceBusManager.SubscriptionExistsAsync(_topicName, GetSubscriptionName()).Result)
                await _serviceBusManager.DeleteSubscriptionAsync(_topicName, GetSubscriptionName());
        }

        /// <summary>
        /// Deletes this instance's subscription first, if it has one; deleting the topic afterwards
        /// also removes every other subscription on it.
        /// </summary>
        public async Task Remove()
        {
            CheckConnection();
            await UnSubscribe();
            if (_serviceBusManager.TopicExistsAsync(_topicName).Result)
                await _serviceBusManager.DeleteTopicAsync(_topicName);
        }

        /// <summary>
        /// Keeps receiving until a five-second wait returns nothing, completing each message so it
        /// leaves the subscription.
        /// </summary>
        public async Task Clear()
        {
            CheckConnection();

            BrokeredMessage message;
            do
            {
                message = await _serviceBusTopicSubscriptionClient.ReceiveAsync(TimeSpan.FromSeconds(5));
                message?.Complete();//just to indicate to the queue system that the message was processed
            } while (message != null);
        }

        /// <summary>
        /// Peeking neither locks nor removes messages, and each peek moves past the previous one,
        /// so the loop counts until none remain.
        /// </summary>
        public async Task<int> CurrentLength()
        {
            CheckConnection();
            var result = 0;
            while ((await _serviceBusTopicSubscriptionClient.PeekAsync()) != null)
                result++;

            return result;
        }

        /// <summary>
        /// The format is filter name, underscore, GUID, e.g. "AllMessages_" followed by the GUID.
        /// Subscribe and UnSubscribe both rely on it, so overriding it changes which subscription
        /// they use.
        /// </summary>
        public virtual string GetSubscriptionName()
        {
            return string.Format("{0}_{1}", _topicFilter.Name, _topicGuid);
        }

        protected async Task<BrokeredMessage> Publish(BrokeredMessage message)
        {
            CheckConnection();
            await _serviceBusTopicClient.SendAsync(message);
            return message;
        }

        /// <summary>
        /// Recreates the topic client when it has never been made or has been closed.
        /// </summary>
        protected void CheckConnection()
        {
            if (_serviceBusTopicClient == null || _serviceBusTopicClient.IsClosed)
                _serviceBusTopicClient = TopicClient.CreateFromConnectionString(ServiceBusConfiguration.ServiceBusConnectionString, _topicName);
        }
    }
}
