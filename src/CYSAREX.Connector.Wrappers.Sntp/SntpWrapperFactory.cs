/*
 * Keeps the running SNTP responders by port, so the firmware client that started one can close it
 * by its port.
 */
namespace CYSAREX.Connector.Wrappers.Sntp
{
    using System.Collections.Concurrent;

    public static class SntpWrapperFactory
    {
        private static readonly ConcurrentDictionary<int, SntpWrapper> Instances = new ConcurrentDictionary<int, SntpWrapper>();

        public static void AddWrapper(SntpWrapper wrapper)
        {
            Instances[wrapper.Port] = wrapper;
        }

        /// <summary>
        /// Closes and forgets the responder on that port; an unknown port does nothing.
        /// </summary>
        public static void RemoveWrapper(int port)
        {
            if (Instances.TryRemove(port, out var wrapper))
            {
                wrapper.Dispose();
            }
        }
    }
}
