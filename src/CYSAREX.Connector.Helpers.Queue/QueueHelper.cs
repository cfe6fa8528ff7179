/*
 * Empties a shared concurrent queue in place, so every holder of the same instance sees it empty.
 */
using System.Collections.Concurrent;

namespace CYSAREX.Connector.Helpers.Queue
{
    public static class QueueHelper
    {
        public static void Clear<T>(ConcurrentQueue<T> queue)
        {
            while (queue.TryDequeue(out _))
            {
            }
        }
    }
}
