/*
 * Keeps a process-wide concurrent FIFO queue of received tag reads.
 */
using System.Collections.Concurrent;

namespace CYSAREX.Connector.Providers.TagReadReceivedQueue
{
    internal class TagReadReceivedQueueProvider : MemoryProvider<ConcurrentQueue<TagReadReceivedQueueItemEntity>> { }
}
