/*
 * Holds process-wide Redis settings set by Configure, which should run before RedisManager first
 * connects, since the connection string is read only then. The connection limit is read on every
 * throttle check, and the callbacks may stay null.
 */
using System;
using StackExchange.Redis;

namespace CYSAREX.Azure.Redis
{
    public class RedisConfiguration
    {
        public static string RedisConnectionString { get; private set; }
        public static int RedisConnectionLimit { get; private set; }
        public static int RedisDefaultExpireTimeSeconds { get; private set; }
        internal static Action<string> OnTrace { get; private set; }
        internal static Action<Exception> OnException { get; private set; }

        public static void Configure(string redisConnectionString,
            int redisConnectionLimit,
            int defaultExpireTimeSeconds = 172800, //Two days
            Action<string> onTrace = null,
            Action<Exception> onException = null)
        {
            RedisConnectionString = redisConnectionString;
            RedisConnectionLimit = redisConnectionLimit;
            RedisDefaultExpireTimeSeconds = defaultExpireTimeSeconds;
            OnTrace = onTrace;
            OnException = onException;
        }
    }
}
