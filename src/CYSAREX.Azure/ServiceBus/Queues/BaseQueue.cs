/*
 * Wraps one Service Bus queue. The constructor makes sure the queue exists, and each operation
 * first calls CheckConnection, which lazily opens a QueueClient and reopens it once it has been
 * closed. Subscribe, Clear, CurrentLength and Publish all share that single client. UnSubscribe
 * and Remove close it, so the next operation gets a fresh one.
 */
using System;
using System.Threading.Tasks;
using Microsoft.ServiceBus;
using Microsoft.ServiceBus.Messaging;

namespace CYSAREX.Azure.ServiceBus.Queues
{
    public class BaseQueue
    {
        private readonly NamespaceManager _serviceBusManager;
        private QueueClient _serviceBusQueue;
        private readonly string _queueName;
        /// <summary>
        /// When true, Subscribe completes each message automatically once the handler returns; when
        /// false, the handler must settle the message itself. Subclasses can set it.
        /// </summary>
        protected bool ReceiveAndDelete;

        public BaseQueue(QueueDescription queueDescription)
        {
            _queueName = queueDescription.Path;
            _serviceBusManager = ServiceBusManager.GetServiceBusManager();
            // An existing queue keeps its current settings; the description is used only when the
            // queue is created.
            if (!_serviceBusManager.QueueExists(_queueName))
            {                
                _serviceBusManager.CreateQueue(queueDescription);
            }
        }

        public async Task Subscribe(Func<BrokeredMessage, Task> onMessageAction)
        {
            if (_serviceBusQueue != null)
            {
                // Closing the old client ends its message handling, and CheckConnection then opens
                // a new client for the new handler.
                await UnSubscribe();
            }

            CheckConnection();
            
            _serviceBusQueue?.OnMessageAsync(onMessageAction, new OnMessageOptions {AutoComplete = ReceiveAndDelete, AutoRenewTimeout = TimeSpan.FromMinutes(1)});
        }

        public async Task UnSubscribe()
        {
            if (_serviceBusQueue != null && !_serviceBusQueue.IsClosed)
            {
                await _serviceBusQueue.CloseAsync();
            }
        }

        public async Task Remove()
        {
            CheckConnection();
                        
            await UnSubscribe();            

            var queueExists = await _serviceBusManager.QueueExistsAsync(_queueName);
            if (queueExists)
            {
                await _serviceBusManager.DeleteQueueAsync(_queueName);
            }
        }

        public async Task Clear()
        {
            CheckConnection();
            
            BrokeredMessage message;
            do
            {
                // Each receive waits up to five seconds, and the loop ends on the first wait that
                // yields nothing.
                message = await _serviceBusQueue.ReceiveAsync(TimeSpan.FromSeconds(5));
                message?.Complete();
            } while (message != null);
        }

        public async Task<int> CurrentLength()
        {
            CheckConnection();
            
            var length = 0;
            while(await _serviceBusQueue.PeekAsync() != null) length++;
            return length;
        }

        protected void CheckConnection()
        {
            if (_serviceBusQueue == null || _serviceBusQueue.IsClosed)
            {
                _serviceBusQueue = QueueClient.CreateFromConnectionString(ServiceBusConfiguration.ServiceBusConnectionString, _queueName);
            }           
        }

        protected async Task<BrokeredMessage> Publish(BrokeredMessage message)
        {
            CheckConnection();            

            await _serviceBusQueue.SendAsync(message);

            return message;
        }

    }
}
