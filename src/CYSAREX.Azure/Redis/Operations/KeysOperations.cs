/*
 * Extension methods on IConnectionMultiplexer that each run one key-level command against the
 * Redis store and pass the library's result back. Every method follows the same order: it calls
 * ConnectionLimitUtils.Check first, then takes a database handle from the multiplexer, then issues
 * exactly one command. Each operation comes as a blocking method and an awaitable twin that send
 * the same command and return the same value. The class holds no state of its own. The only value
 * carried from one call to the next is the IContinuatorToken, which GetKeys reads and updates so
 * that a caller can resume a key listing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using StackExchange.Redis;
using CYSAREX.Azure.Redis.Utils;

namespace CYSAREX.Azure.Redis.Operations
{
    /// <summary>
    /// Semantic methods to operate with KeysOperations database instance.
    /// </summary>
    public static class KeysOperations
    {
        /// <summary>
        /// Removes the specified key. A key is ignored if it does not exist.
        /// </summary>
        /// <param name="redis">redis instance.</param>
        /// <param name="key">Key to remove.</param>
        /// <returns>True if the key was removed, false otherwise.</returns>
        public static bool RemoveKey(this IConnectionMultiplexer redis, string key)
        {
            // The check runs before GetDatabase in every method here, so if it throws, no command
            // reaches the server.
            ConnectionLimitUtils.Check();

            // GetDatabase with no argument gives the multiplexer's default database, so all
            // single-key methods act on that database; only GetKeys names database 0 itself.
            IDatabase redisDb = redis.GetDatabase();

            // KeyDelete sends DEL for one key and gives true only when a key was there and
            // removed, so false also covers a missing key rather than signalling a failure.
            return redisDb.KeyDelete(key);
        }

        /// <summary>
        /// Removes the specified key asynchronously. A key is ignored if it does not exist.
        /// </summary>
        /// <param name="redis">redis instance.</param>
        /// <param name="key">Key to remove.</param>
        /// <returns>True if the key was removed, false otherwise.</returns>
        public static async Task<bool> RemoveKeyAsync(this IConnectionMultiplexer redis, string key)
        {
            ConnectionLimitUtils.Check();

            // The same database object is typed here as IDatabaseAsync, which limits this method
            // to the awaitable commands.
            IDatabaseAsync redisDb = redis.GetDatabase();

            // Awaiting yields the same true or false as RemoveKey for the same key state.
            return await redisDb.KeyDeleteAsync(key);
        }

        /// <summary>
        /// Removes list of keys. Keys that do not exist are ignored.
        /// </summary>
        /// <param name="redis">redis instance.</param>
        /// <param name="keys">Keys to remove.</param>
        /// <returns>Number of keys removed.</returns>
        public static int RemoveKeys(this IConnectionMultiplexer redis, string[] keys)
        {
            ConnectionLimitUtils.Check();

            IDatabase redisDb = redis.GetDatabase();

            // GetRedisKeys turns the string array into the key array KeyDelete takes, so all keys
            // go to the server in one DEL. The server counts each removed key once: for {"a", "b",
            // "a"} where only "a" exists, the result is 1.
            long numKeysRemoved = redisDb.KeyDelete(CollectionUtils.GetRedisKeys(keys));

            // DEL reports its count as a long, which is narrowed here to match the int return
            // type.
            return (int)numKeysRemoved;
        }

        /// <summary>
        /// Removes list of keys, asynchronously. Keys that do not exist are ignored.
        /// </summary>
        /// <param name="redis">redis instance.</param>
        /// <param name="keys">Keys to remove.</param>
        /// <returns>Number of keys removed.</returns>
        public static async Task<int> RemoveKeysAsync(this IConnectionMultiplexer redis, string[] keys)
        {
            ConnectionLimitUtils.Check();

            IDatabaseAsync redisDb = redis.GetDatabase();

            // Sends the same single DEL as RemoveKeys, and the awaited long count is narrowed to
            // int the same way.
            long numKeysRemoved = await redisDb.KeyDeleteAsync(CollectionUtils.GetRedisKeys(keys));

            return (int)numKeysRemoved;
        }

        /// <summary>
        /// Return a serialized version of the value stored at the specified key. 
        /// </summary>
        /// <param name="redis">redis instance.</param>
        /// <param name="key">Key of the value to retrieve.</param>
        /// <returns>The serialized value.</returns>
        public static byte[] DumpKey(this IConnectionMultiplexer redis, string key)
        {
            ConnectionLimitUtils.Check();

            // Get database instance
            IDatabase redisDb = redis.GetDatabase();

            // KeyDump sends DUMP, which returns the value in the server's own serialization format
            // rather than as readable data; those bytes are meant to be given back through the
            // library's KeyRestore. The library returns null when the key does not exist.
            return redisDb.KeyDump(key);
        }

        /// <summary>
        /// Return a serialized version of the value stored at the specified key, asynchronously. 
        /// </summary>
        /// <param name="redis">redis instance.</param>
        /// <param name="key">Key of the value to retrieve.</param>
        /// <returns>The serialized value.</returns>
        public static async Task<byte[]> DumpKeyAsync(this IConnectionMultiplexer redis, string key)
        {
            ConnectionLimitUtils.Check();

            // Get database instance
            IDatabaseAsync redisDb = redis.GetDatabase();

            // Sends the same DUMP as DumpKey; the awaited result is null for a missing key as
            // well.
            return await redisDb.KeyDumpAsync(key);
        }

        /// <summary>
        /// Returns if key exists.
        /// </summary>
        /// <param name="redis">redis instance.</param>
        /// <param name="key">Key to check.</param>
        /// <returns>True if the key exists, false otherwise.</returns>
        public static bool ExistKey(this IConnectionMultiplexer redis, string key)
        {
            ConnectionLimitUtils.Check();

            // Get database instance
            IDatabase redisDb = redis.GetDatabase();

            // KeyExists sends EXISTS for one key; a key whose expiry has already passed counts as
            // absent.
            return redisDb.KeyExists(key);
        }

        /// <summary>
        /// Returns if key exists, asynchronously.
        /// </summary>
        /// <param name="redis">redis instance.</param>
        /// <param name="key">Key to check.</param>
        /// <returns>True if the key exists, false otherwise.</returns>
        public static async Task<bool> ExistKeyAsync(this IConnectionMultiplexer redis, string key)
        {
            ConnectionLimitUtils.Check();

            // Get database instance
            IDatabaseAsync redisDb = redis.GetDatabase();

            // Gives the same answer as ExistKey, with the expired-key rule unchanged.
            return await redisDb.KeyExistsAsync(key);
        }

        /// <summary>
        /// Set a timeout on key. After the timeout has expired, the key will be automatically deleted.
        /// </summary>
        /// <param name="redis">redis instance.</param>
        /// <param name="key">Key to set expiration time.</param>
        /// <param name="timeToLive">Expiration time (1 day, 1 hour, 1 minute).</param>
        /// <returns>If expiration time is set, true, false otherwise.</returns>
        public static bool SetKeyExpirationTime(this IConnectionMultiplexer redis, string key, DateTime? timeToLive)
        {
            ConnectionLimitUtils.Check();

            // Get database instance
            IDatabase redisDb = redis.GetDatabase();

            // The DateTime overload sets an absolute moment for the key to expire rather than a
            // span from now, so a moment already in the past makes the key go at once. Passing
            // null makes the library clear any expiry instead, which is the same as
            // RemoveKeyExpirationTime. The result is false when the key does not exist.
            return redisDb.KeyExpire(key, timeToLive);
        }

        /// <summary>
        /// Set a timeout on key, asynchronously. After the timeout has expired, the key will be automatically deleted.
        /// </summary>
        /// <param name="redis">redis instance.</param>
        /// <param name="key">Key to set expiration time.</param>
        /// <param name="timeToLive">Expiration time (1 day, 1 hour, 1 minute).</param>
        /// <returns>If expiration time is set, true, false otherwise.</returns>
        public static async Task<bool> SetKeyExpirationTimeAsync(this IConnectionMultiplexer redis, string key, DateTime? timeToLive)
        {
            ConnectionLimitUtils.Check();

            // Get database instance
            IDatabaseAsync redisDb = redis.GetDatabase();

            // Works like the blocking DateTime overload: the value is an absolute instant, and
            // null clears the expiry.
            return await redisDb.KeyExpireAsync(key, timeToLive);
        }

        /// <summary>
        /// Set a timeout on key. After the timeout has expired, the key will be automatically deleted.
        /// </summary>
        /// <param name="redis">redis instance.</param>
        /// <param name="key">Key to set expiration time.</param>
        /// <param name="timeToLive">Expiration time (1 day, 1 hour, 1 minute).</param>
        /// <returns>If expiration time is set, true, false otherwise.</returns>
        public static bool SetKeyExpirationTime(this IConnectionMultiplexer redis, string key, TimeSpan? timeToLive)
        {
            ConnectionLimitUtils.Check();

            // Get database instance
            IDatabase redisDb = redis.GetDatabase();

            // The TimeSpan overload counts from when the server handles the command: a span of one
            // hour removes the key an hour after the call. Null again clears the expiry, and a
            // missing key gives false.
            return redisDb.KeyExpire(key, timeToLive);
        }

        /// <summary>
        /// Set a timeout on key, asynchronously. After the timeout has expired, the key will be automatically deleted.
        /// </summary>
        /// <param name="redis">redis instance.</param>
        /// <param name="key">Key to set expiration time.</param>
        /// <param name="timeToLive">Expiration time (1 day, 1 hour, 1 minute).</param>
        /// <returns>If expiration time is set, true, false otherwise.</returns>
        public static async Task<bool> SetKeyExpirationTimeAsync(this IConnectionMultiplexer redis, string key, TimeSpan? timeToLive)
        {
            ConnectionLimitUtils.Check();

            // Get database instance
            IDatabaseAsync redisDb = redis.GetDatabase();

            // Works like the blocking TimeSpan overload, so the span is relative to when the
            // server receives the command.
            return await redisDb.KeyExpireAsync(key, timeToLive);
        }

        /// <summary>
        /// Remove the expiration from a key.
        /// </summary>
        /// <param name="redis">redis instance.</param>
        /// <param name="key">Key to remove expiration time.</param>
        /// <returns>If expiration time is removed, true, false otherwise.</returns>
        public static bool RemoveKeyExpirationTime(this IConnectionMultiplexer redis, string key)
        {
            ConnectionLimitUtils.Check();

            // Get database instance
            IDatabase redisDb = redis.GetDatabase();

            // KeyPersist sends PERSIST, which gives false both for a missing key and for a key
            // that had no expiry, so false is not an error.
            return redisDb.KeyPersist(key);
        }

        /// <summary>
        /// Remove the expiration from a key, asynchronously.
        /// </summary>
        /// <param name="redis">redis instance.</param>
        /// <param name="key">Key to remove expiration time.</param>
        /// <returns>If expiration time is removed, true, false otherwise.</returns>
        public static async Task<bool> RemoveKeyExpirationTimeAsync(this IConnectionMultiplexer redis, string key)
        {
            ConnectionLimitUtils.Check();

            // Get database instance
            IDatabaseAsync redisDb = redis.GetDatabase();

            // Has the same false cases as RemoveKeyExpirationTime: a missing key, or a key that
            // never had an expiry.
            return await redisDb.KeyPersistAsync(key);
        }

        /// <summary>
        /// Returns the remaining time to live of a key.
        /// </summary>
        /// <param name="redis">redis instance.</param>
        /// <param name="key">Key to retrieve expiration time.</param>
        /// <returns>Time remaining expiration (TimeSpan), null if no expiration time set or key does not exist.</returns>
        public static TimeSpan? GetKeyExpirationTime(this IConnectionMultiplexer redis, string key)
        {
            ConnectionLimitUtils.Check();

            // Get database instance
            IDatabase redisDb = redis.GetDatabase();

            // The remaining span shrinks between calls: a key given 10 minutes and read 4 minutes
            // later reports about 6 minutes.
            return redisDb.KeyTimeToLive(key);
        }

        /// <summary>
        /// Returns the remaining time to live of a key, asynchronously.
        /// </summary>
        /// <param name="redis">redis instance.</param>
        /// <param name="key">Key to retrieve expiration time.</param>
        /// <returns>Time remaining expiration (TimeSpan), null if no expiration time set or key does not exist.</returns>
        public static async Task<TimeSpan?> GetKeyExpirationTimeAsync(this IConnectionMultiplexer redis, string key)
        {
            ConnectionLimitUtils.Check();

            // Get database instance
            IDatabaseAsync redisDb = redis.GetDatabase();

            // Gives the same nullable span as GetKeyExpirationTime, so callers must handle null as
            // well as a value.
            return await redisDb.KeyTimeToLiveAsync(key);
        }

        /// <summary>
        /// Return a random key from the currently selected database.
        /// </summary>
        /// <param name="redis">redis instance.</param>
        /// <param name="key">Not used.</param>
        /// <returns>The random key, or null when the database is empty.</returns>
        public static string GetRandomKey(this IConnectionMultiplexer redis, string key)
        {
            ConnectionLimitUtils.Check();

            // Get database instance
            IDatabase redisDb = redis.GetDatabase();

            // KeyRandom sends RANDOMKEY and ignores the key parameter, so any value passed, null
            // included, behaves the same. The RedisKey result converts implicitly to string.
            return redisDb.KeyRandom();
        }

        /// <summary>
        /// Return a random key from the currently selected database, asynchronously.
        /// </summary>
        /// <param name="redis">redis instance.</param>
        /// <param name="key">Not used.</param>
        /// <returns>The random key, or null when the database is empty.</returns>
        public static async Task<string> GetRandomKeyAsync(this IConnectionMultiplexer redis, string key)
        {
            ConnectionLimitUtils.Check();

            // Get database instance
            IDatabaseAsync redisDb = redis.GetDatabase();

            // Sends the same RANDOMKEY as GetRandomKey, and the key argument is ignored here too.
            return await redisDb.KeyRandomAsync();
        }

        /// <summary>
        /// Renames key to newKey. It returns an error when key does not exist or when newKey
        /// exists already.
        /// </summary>
        /// <param name="redis">redis instance.</param>
        /// <param name="key">Key to rename.</param>
        /// <param name="newKey">Key new name.</param>
        /// <returns>true if the key was renamed, false otherwise</returns>
        public static bool RenameKey(this IConnectionMultiplexer redis, string key, string newKey)
        {
            ConnectionLimitUtils.Check();

            // Get database instance
            IDatabase redisDb = redis.GetDatabase();

            // KeyRename is called with the library's default condition, so it sends RENAME and an
            // existing newKey is replaced. A missing source key makes the server reply with an
            // error, which the library raises as an exception rather than returning false.
            return redisDb.KeyRename(key, newKey);
        }

        /// <summary>
        /// Renames key to newKey, asynchronously. It returns an error when key does not exist or when newKey
        /// exists already.
        /// </summary>
        /// <param name="redis">redis instance.</param>
        /// <param name="key">Key to rename.</param>
        /// <param name="newKey">Key new name.</param>
        /// <returns>true if the key was renamed, false otherwise</returns>
        public static async Task<bool> RenameKeyAsync(this IConnectionMultiplexer redis, string key, string newKey)
        {
            ConnectionLimitUtils.Check();

            // Get database instance
            IDatabaseAsync redisDb = redis.GetDatabase();

            // Behaves the same as RenameKey, so a missing source key ends the awaited task with
            // the library's exception.
            return await redisDb.KeyRenameAsync(key, newKey);
        }

        /// <summary>
        /// Returns the string representation of the type of the value stored at key.
        /// </summary>
        /// <param name="redis">redis instance.</param>
        /// <param name="key">Key to get the type.</param>
        /// <param name="newKey">Not used.</param>
        /// <returns>RedisType.String, RedisType.List, RedisType.Set, RedisType.SortedSet, RedisType.Hash or RedisType.None</returns>
        public static RedisType GetTypeOfKey(this IConnectionMultiplexer redis, string key, string newKey)
        {
            ConnectionLimitUtils.Check();

            // Get database instance
            IDatabase redisDb = redis.GetDatabase();

            // KeyType sends TYPE; a missing key gives RedisType.None instead of an exception, and
            // newKey plays no part.
            return redisDb.KeyType(key);
        }

        /// <summary>
        /// Returns the string representation of the type of the value stored at key.
        /// </summary>
        /// <param name="redis">redis instance.</param>
        /// <param name="key">Key to get the type.</param>
        /// <param name="newKey">Not used.</param>
        /// <returns>String, List, Set, SortedSet, Hash and None</returns>
        public static async Task<RedisType> GetTypeOfKeyAsync(this IConnectionMultiplexer redis, string key, string newKey)
        {
            ConnectionLimitUtils.Check();

            // Get database instance
            IDatabase redisDb = redis.GetDatabase();

            // The handle here is an IDatabase, which also offers KeyTypeAsync, so awaiting it
            // gives the same RedisType as GetTypeOfKey.
            return await redisDb.KeyTypeAsync(key);
        }

        /// <summary>
        /// Returns all keys matching pattern
        /// </summary>
        /// <param name="redis">redis instance.</param>
        /// <param name="token">Represents the progress of a scanning operation using cursors, token will be updated.</param>
        /// <param name="pattern">The pattern to use.</param>
        public static List<String> GetKeys(this IConnectionMultiplexer redis, IContinuatorToken token, string pattern = "*")
        {
            ConnectionLimitUtils.Check();

            // Use the first node in the array and scan: https://github.com/StackExchange/StackExchange.Redis/blob/master/StackExchange.Redis/StackExchange/Redis/ConnectionMultiplexer.cs#L971
            var server = redis.GetServer(redis.GetEndPoints()[0]);
            // Only the first endpoint the multiplexer knows is scanned, so keys held only on other
            // endpoints are not listed, and an empty endpoint array throws on the index. The
            // token's cursor and offset let the scan start where an earlier call stopped.
            var cursor = token.Cursor;

            // KEYS
            var results = server.Keys(database: 0, pageSize: token.PageSize, cursor: cursor, pageOffset: token.PageOffset, pattern: pattern);
            // Keys is lazy: nothing is sent until TakeScanPage enumerates it. It takes the keys of
            // one server page (PageSize is the count asked per page) and moves the token on, to
            // cursor 0 once the scan has ended. Pattern uses glob syntax, and "*" matches every key.
            return results.TakeScanPage(token).Select(x => x.ToString()).ToList();
        }
    }
}
