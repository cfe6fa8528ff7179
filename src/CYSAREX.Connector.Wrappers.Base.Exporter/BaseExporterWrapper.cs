/*
 * Holds tag-read export entities in a FIFO queue that derived exporters fill through UpdateQueue
 * and drain through ExportQueue. Each ExportQueue call dequeues up to the current batch size,
 * passes the batch to the supplied action and adds it to the sent count. If the action throws, the
 * batch goes back into the queue. Afterwards the batch size is rescaled from the elapsed time.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using CYSAREX.Connector.Providers;
using CYSAREX.Connector.Providers.Managers;
using CYSAREX.Connector.Providers.Managers.UserSession;
using CYSAREX.Connector.Providers.TagReadToExportQueue;
using CYSAREX.Connector.Providers.UserSession;
using CYSAREX.Logger.Core.Log4netWrapper;

// ReSharper disable once CheckNamespace
namespace CYSAREX.Connector.Wrappers.Base.Exporter
{
    public class BaseExporterWrapper<T>
    {
        /// <summary>
        /// T only picks the logger's type; queued items are always TagReadToExportQueueItemEntity.
        /// </summary>
        protected static readonly ILogger Logger = LoggerFactory.CreateLogger(typeof(T));

        private readonly int _windowTime;
        private readonly int _maxElements;

        private int _elements;
        private int _fails;
        private long _count;
        private readonly object _locker;
        private readonly Queue<TagReadToExportQueueItemEntity> _queue;

        /// <summary>
        /// Counts items already sent plus those still waiting.
        /// </summary>
        protected long Total => _count + _queue.Count;
        protected long Sent => _count;
        
        protected BaseExporterWrapper(int windowTime, int maxElements)
        {
            _windowTime = windowTime;
            _maxElements = maxElements;
            // The batch size starts at the maximum and is rescaled after every export.
            _elements = maxElements;
            _fails = 0;
            _queue = new Queue<TagReadToExportQueueItemEntity>();
            _locker = new object();
        }

        protected UserSessionEntity SessionUserInfo => UserSessionManagerFactory.GetManager().GetSessionUserInfo();
        
        protected void UpdateQueue(List<TagReadToExportQueueItemEntity> data, bool inUse, bool filterTypeTwo = false)
        {
            // When export is off, the backlog is discarded and data is ignored.
            if (!inUse)
            {
                if (_queue.Any()) lock (_locker) _queue.Clear();
                return;
            }
            // With filterTypeTwo set, reads whose ReadType is 1 are left out.
            lock (_locker)
                (filterTypeTwo
                    ? data.Where(d => d.TagRead.ReadType != 1).ToList()
                    : data).ForEach(_queue.Enqueue);
        }

        protected void ExportQueue(Action<List<TagReadToExportQueueItemEntity>> inserterAction, bool inUse)
        {
            var stopwatch = new Stopwatch();
            var items = new List<TagReadToExportQueueItemEntity>();

            try
            {
                stopwatch.Start();
                items.AddRange(Dequeue());
                if (items.Any() && inserterAction != null)
                {
                    inserterAction.Invoke(items);
                }
                stopwatch.Stop();
                _count += items.Count;
                if (items.Any())
                {
                    Logger.InfoFormat(
                        $"Exported {items.Count} tags in {stopwatch.ElapsedMilliseconds} ms. Total: {_count}. Queued: {_queue.Count}");
                }
                _fails = 0;
            }
            catch (Exception e)
            {
                stopwatch.Stop();
                Logger.Error(e.Message, e);
                // Enqueue appends, so a failed batch is retried after everything already queued.
                // If export is off, the backlog is cleared instead and the batch is lost.
                UpdateQueue(items, inUse);
                if (_fails++ > 50) { _fails = 0; }
            }
            finally
            {
                var duration = stopwatch.ElapsedMilliseconds;
                // The batch is scaled by window over duration: 100 items with a 1000 ms window and
                // 2000 ms taken gives 50, while 500 ms gives 200, capped at the maximum.
                _elements = Math.Min(duration > 0 ? (int)(_elements * _windowTime / duration) : _maxElements, _maxElements);
            }
        }
        
        private List<TagReadToExportQueueItemEntity> Dequeue()
        {
            int count = _elements;
            var returnItems = new List<TagReadToExportQueueItemEntity>();

            while (count > 0 && _queue.Any())
            {
                TagReadToExportQueueItemEntity returnItem;
                lock (_locker)
                {
                    // Checked again under the lock, as the queue may have been cleared since.
                    returnItem = _queue.Any() ? _queue.Dequeue() : null;
                }
                // Null entries are dropped without using a batch slot.
                if (returnItem == null) continue;
                returnItems.Add(returnItem);
                count--;
            }
            return returnItems;
        }
    }
}
