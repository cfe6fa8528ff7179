/*
 * Buffers incoming tag reads in a ConcurrentQueue kept by MemoryProvider and hands them out in
 * batches. Each read is stored with its device, how it was received and an optional pointer. Add
 * can be called from many threads while a consumer drains the queue with GetMoment. Clear discards
 * everything still waiting.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using CYSAREX.Connector.Helpers.Queue;
using CYSAREX.Connector.Models;
using CYSAREX.Connector.Providers.Device;
using CYSAREX.Connector.Providers.TagReadReceivedQueue;

namespace CYSAREX.Connector.Providers.Managers.TagReadReceivedQueue
{
  public class TagReadReceivedQueueManager : ITagReadReceivedQueueManager
  {
    private static ConcurrentQueue<TagReadReceivedQueueItemEntity> Value
    {
      get => MemoryProvider<ConcurrentQueue<TagReadReceivedQueueItemEntity>>.GetValue();
      set => MemoryProvider<ConcurrentQueue<TagReadReceivedQueueItemEntity>>.SetValue(value);
    }

    public void Add(TagReadTsModel tagRead, DeviceEntity device, TagReadReceivedMode mode, long? pointer = null)
    {
      // Pointer stays null unless the caller passes one.
      Value.Enqueue(new TagReadReceivedQueueItemEntity
      {
        Device = device,
        TagRead = tagRead,
        Mode = mode,
        Pointer = pointer
      });
    }

    public List<TagReadReceivedQueueItemEntity> GetMoment(int max)
    {
      // For example, 3 queued with max 10 gives 3, and 50 queued with max 10 gives the oldest 10
      // in arrival order. A max of zero or less yields an empty list.
      var remaining = Math.Min(Value.Count, max);
      var results = new List<TagReadReceivedQueueItemEntity>();

      while (remaining > 0 && Value.Any())
      {
        // TryDequeue fails if another consumer took the last item after Any returned true, and the
        // batch then stops short.
        if (!Value.TryDequeue(out var item))
          break;

        results.Add(item);
        remaining--;
      }

      return results;
    }

    public void Clear()
    {
      // The shared queue itself is handed to QueueHelper, so every instance sees the result.
      QueueHelper.Clear(Value);

      GC.Collect();
    }
  }

  public static class TagReadReceivedQueueManagerFactory
  {
    private static ITagReadReceivedQueueManager _manager = new TagReadReceivedQueueManager();

    public static ITagReadReceivedQueueManager GetManager() => _manager;
    public static void SetManager(ITagReadReceivedQueueManager newManager) => _manager = newManager;
  }
}
