/*
 * Queues tag reads for export, each paired with the device info of its sender, and hands them out
 * in batches. Producers call Add and a consumer drains the queue with GetMoment. The
 * ConcurrentQueue lives in MemoryProvider and is shared by every instance, so both sides can run
 * on different threads without a lock.
 */
using System.Collections.Generic;
using System.Linq;
using CYSAREX.Connector.Helpers.Queue;
using CYSAREX.Connector.Models;
using CYSAREX.Connector.Providers.TagReadToExportQueue;

namespace CYSAREX.Connector.Providers.Managers.TagReadToExportQueue
{
  using System.Collections.Concurrent;
  using System;

  public class TagReadToExportQueueManager : ITagReadToExportQueueManager
  {
    private static ConcurrentQueue<TagReadToExportQueueItemEntity> Value
    {
      get => MemoryProvider<ConcurrentQueue<TagReadToExportQueueItemEntity>>.GetValue();
      set => MemoryProvider<ConcurrentQueue<TagReadToExportQueueItemEntity>>.SetValue(value);
    }

    public void Add(List<TagReadTsModel> data, DeviceInfoTsModel sender)
    {
      // Items are enqueued one at a time in list order, so another thread may dequeue between
      // them.
      data.ForEach(x => { Add(x, sender); });
    }

    public void Add(TagReadTsModel data, DeviceInfoTsModel sender)
    {
      Value.Enqueue(new TagReadToExportQueueItemEntity()
      {
        DeviceInfo = sender,
        TagRead = data
      });
    }

    public List<TagReadToExportQueueItemEntity> GetMoment(int max)
    {
      // The batch is capped at max and at the count seen now. For example, 5 queued with max 100
      // gives at most 5, and items added during the loop wait for the next call. A max of zero or
      // less returns an empty list.
      var remaining = Math.Min(Value.Count, max);
      var results = new List<TagReadToExportQueueItemEntity>();

      while (remaining > 0 && Value.Any())
      {
        // Another consumer may empty the queue between Any and TryDequeue, and the loop then ends
        // with what it has collected.
        if (!Value.TryDequeue(out var item))
          break;

        results.Add(item);
        remaining--;
      }

      return results;
    }

    public void Clear()
    {
      // The shared queue is handed to QueueHelper rather than replaced, so every instance sees the
      // result.
      QueueHelper.Clear(Value);

      GC.Collect();
    }
  }

  public static class TagReadToExportQueueManagerFactory
  {
    private static ITagReadToExportQueueManager _manager = new TagReadToExportQueueManager();

    public static ITagReadToExportQueueManager GetManager() => _manager;
    public static void SetManager(ITagReadToExportQueueManager newManager) => _manager = newManager;
  }
}
