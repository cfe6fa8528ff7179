/*
 * Forwards trace text and wrapped exceptions to the callbacks given to
 * RedisConfiguration.Configure, and does nothing when none was given.
 */
using System;

namespace CYSAREX.Azure.Redis
{
    public class RedisLogger
    {
        public static void Trace(string message)
        {
            RedisConfiguration.OnTrace?.Invoke(message); 
        }

        public static void Trace(Exception ex, string message)
        {
            RedisConfiguration.OnException?.Invoke(new Exception(message, ex));
        }
    }
}
