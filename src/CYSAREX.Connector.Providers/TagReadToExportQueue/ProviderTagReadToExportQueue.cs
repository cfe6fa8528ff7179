/*
 * Keeps a process-wide concurrent FIFO queue of tag reads paired with device info, for export.
 */
using System.Collections.Concurrent;

namespace CYSAREX.Connector.Providers.TagReadToExportQueue
{
    internal class TagReadToExportQueueProvider : MemoryProvider<ConcurrentQueue<TagReadToExportQueueItemEntity>> { }
}
