/*
 * Throttles Redis operations per second. A timer started in the constructor zeroes a shared
 * counter every second, and each check counts one operation and then sleeps in 10 ms steps while
 * the count exceeds RedisConfiguration.RedisConnectionLimit.
 */
using System;
using System.Reactive.Linq;
using System.Threading;

namespace CYSAREX.Azure.Redis.Utils
{
    public class ConnectionLimitUtils:IConnectionLimitUtils
    {
        private static IConnectionLimitUtils _instance;

        public static IConnectionLimitUtils SetInstance(IConnectionLimitUtils inst)
        {
            return _instance = inst;
        } 

        private static IConnectionLimitUtils GetInstance()
        {
            return _instance ?? (_instance = new ConnectionLimitUtils());
        }

        internal static void Check()
        {
            GetInstance().check();
        }

        private int _operations = 0;

        ConnectionLimitUtils()
        {
            Observable.Interval(TimeSpan.FromSeconds(1))
                .Subscribe(x => Interlocked.Exchange(ref _operations, 0));
        }

        public void check()
        {
            Interlocked.Increment(ref _operations);

            // With a limit of 100, the 101st call within one second waits here until the next
            // reset.
            while (_operations > RedisConfiguration.RedisConnectionLimit)
            {
                Thread.Sleep(10);
            }
        }
    }
}
