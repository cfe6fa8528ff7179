/*
 * Keeps one shared Redis connection. The first GetRedisManager call, under a lock, connects with
 * RedisConfiguration.RedisConnectionString, attaches handlers that report connection events
 * through RedisLogger, and caches the result for later calls. SetInstance lets another connection
 * be used instead.
 */
using System;
using StackExchange.Redis;

namespace CYSAREX.Azure.Redis
{
    public static class RedisManager
	{
        private static IConnectionMultiplexer _instance;
        private static readonly object ThisLock = new object();
        
        public static IConnectionMultiplexer GetRedisManager()
        {
            lock (ThisLock) return _instance ?? (_instance = new Lazy<IConnectionMultiplexer>(() =>
                {                                        
                    // Assigning _instance here and again from the returned value leaves the same
                    // connection cached.
                    _instance = ConnectionMultiplexer.Connect(RedisConfiguration.RedisConnectionString);
                                       
                    // Internal errors, connection failures and restores go to the exception
                    // callback with the event's exception as the inner exception; the other events
                    // go to the trace callback as text only.
                    _instance.InternalError += (sender, args) => RedisLogger.Trace(args.Exception, "InternalError " + $"[Origin: {args.Origin}] " + $"[ConnectionType:{args.ConnectionType.ToString()}]" + $"[Endpoint: {args.EndPoint.ToString()}] ");
                    _instance.ErrorMessage += (sender, args) => RedisLogger.Trace("ErrorMessage " + $"[Message:{args.Message}]" + $"[Endpoint: {args.EndPoint.ToString()}] ");
                    _instance.ConfigurationChanged += (sender, args) => RedisLogger.Trace("ConfigurationChanged " + $"[Endpoint: {args.EndPoint.ToString()}] ");
                    _instance.ConfigurationChangedBroadcast += (sender, args) => RedisLogger.Trace("ConfigurationChangedBroadcast " + $"[Endpoint: {args.EndPoint.ToString()}] ");
                    _instance.ConnectionFailed += (sender, args) => RedisLogger.Trace(args.Exception, "ConnectionFailed " + $"[FailureType: {args.FailureType.ToString()}] " + $"[ConnectionType:{args.ConnectionType.ToString()}]" + $"[Endpoint: {args.EndPoint.ToString()}] ");
                    _instance.ConnectionRestored += (sender, args) => RedisLogger.Trace(args.Exception, "ConnectionRestored " + $"[FailureType: {args.FailureType.ToString()}] " + $"[ConnectionType:{args.ConnectionType.ToString()}]" + $"[Endpoint: {args.EndPoint.ToString()}] ");
                    _instance.HashSlotMoved += (sender, args) => RedisLogger.Trace("HashSlotMoved " + $"[NewEndPoint: {args.NewEndPoint.ToString()}] " + $"[OldEndPoint: {args.OldEndPoint.ToString()}] " + $"[HashSlot:{args.HashSlot.ToString()}]");

                    return _instance;                    
                }).Value);
        }

        public static void SetInstance(IConnectionMultiplexer newInstance)
        {
            // A connection set here is returned as is, without connecting or attaching the logging
            // handlers.
            _instance = newInstance;
        }
    }
}
