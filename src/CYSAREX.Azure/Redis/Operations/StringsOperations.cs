/*
 * Extension methods on a Redis connection that read and write string values, each in a blocking
 * and a Task-based form. The typed overloads turn values to text through SerializeUtils and hand
 * off to the string overloads. Only the string overloads reach the database: each calls
 * ConnectionLimitUtils.Check, then GetDatabase(), then one Redis string command. Single-key
 * SetString writes always carry an expiry, using RedisConfiguration.RedisDefaultExpireTimeSeconds
 * when none is given. Batch writes, appends, range writes and get-and-set apply no expiry.
 */
using StackExchange.Redis;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CYSAREX.Azure.Redis.Utils;

namespace CYSAREX.Azure.Redis.Operations
{
    public static class StringsOperations
    {
        #region IConnectionMultiplexer extension methods

        /// <summary>
        /// Redis APPEND creates the key when it is missing and sets no expiry, so a newly created
        /// key persists while an existing key keeps its TTL.
        /// </summary>
        public static void AppendString(this IConnectionMultiplexer redis, string key, string value)
        {
            // Check runs ahead of every database access in this class; the typed wrappers reach it
            // only by going through these string overloads.
            ConnectionLimitUtils.Check();
            redis.GetDatabase().StringAppend(key, value);
        }

        public static async Task AppendStringAsync(this IConnectionMultiplexer redis, string key, string value)
        {
            ConnectionLimitUtils.Check();
           await redis.GetDatabase().StringAppendAsync(key, value);
        }

        /// <summary>
        /// T cannot be inferred from the arguments, so redis.GetString(key) binds to the
        /// non-generic string overload below and does not recurse.
        /// </summary>
        public static T GetString<T>(this IConnectionMultiplexer redis, string key)
        {
            return SerializeUtils.DeserializeObject<T>(redis.GetString(key));
        }

        public static async Task<T> GetStringAsync<T>(this IConnectionMultiplexer redis, string key)
        {
            return SerializeUtils.DeserializeObject<T>(await redis.GetStringAsync(key));
        }

        /// <summary>
        /// RedisValue converts implicitly to string, so a missing key comes back as null rather
        /// than an empty string.
        /// </summary>
        public static string GetString(this IConnectionMultiplexer redis, string key)
        {
            ConnectionLimitUtils.Check();
            return redis.GetDatabase().StringGet(key);
        }

        public static async Task<string> GetStringAsync(this IConnectionMultiplexer redis, string key)
        {
            ConnectionLimitUtils.Check();
            return await redis.GetDatabase().StringGetAsync(key);
        }

        /// <summary>
        /// One MGET round trip covers all keys: Redis answers with one value per key in request
        /// order, with nil for missing keys, before CollectionUtils turns the array into strings.
        /// </summary>
        public static ICollection<T> GetStringCollection<T>(this IConnectionMultiplexer redis, ICollection<string> keys)
        {
            return SerializeUtils.DeserializeCollection<T>(redis.GetStringCollection(keys));
        }

        public static async Task<ICollection<T>> GetStringCollectionAsync<T>(this IConnectionMultiplexer redis, ICollection<string> keys)
        {
            return SerializeUtils.DeserializeCollection<T>(await redis.GetStringCollectionAsync(keys));
        }

        public static ICollection<string> GetStringCollection(this IConnectionMultiplexer redis, ICollection<string> keys)
        {
            ConnectionLimitUtils.Check();
            return CollectionUtils.GetValues(redis.GetDatabase().StringGet(CollectionUtils.GetRedisKeys(keys)));
        }

        public static async Task<ICollection<string>> GetStringCollectionAsync(this IConnectionMultiplexer redis, ICollection<string> keys)
        {
            ConnectionLimitUtils.Check();
            return CollectionUtils.GetValues(await redis.GetDatabase().StringGetAsync(CollectionUtils.GetRedisKeys(keys)));
        }

        /// <summary>
        /// When both overloads fit, C# prefers the non-generic one, so this call reaches the string
        /// SetString instead of recursing with T = string.
        /// </summary>
        public static bool SetString<T>(this IConnectionMultiplexer redis, string key, T value, TimeSpan? expireTime)
        {
            return redis.SetString(key, SerializeUtils.SerializeObject(value), expireTime);
        }

        public static async Task<bool> SetStringAsync<T>(this IConnectionMultiplexer redis, string key, T value, TimeSpan? expireTime)
        {
            return  await redis.SetStringAsync(key, SerializeUtils.SerializeObject(value), expireTime);
        }

        public static bool SetString(this IConnectionMultiplexer redis, string key, string value, TimeSpan? expireTime)
        {
            ConnectionLimitUtils.Check();
            // A null expireTime means the configured default, never "no expiry"; for example,
            // TimeSpan.FromMinutes(5) stores the key with a 300-second TTL.
            return redis.GetDatabase().StringSet(key, value, expireTime ?? TimeSpan.FromSeconds(RedisConfiguration.RedisDefaultExpireTimeSeconds));
        }

        public static async Task<bool> SetStringAsync(this IConnectionMultiplexer redis, string key, string value, TimeSpan? expireTime)
        {
            ConnectionLimitUtils.Check();
            return await redis.GetDatabase().StringSetAsync(key, value, expireTime ?? TimeSpan.FromSeconds(RedisConfiguration.RedisDefaultExpireTimeSeconds));
        }

        public static bool SetString<T>(this IConnectionMultiplexer redis, KeyValuePair<string, T> data, TimeSpan? expireTime)
        {
            // The explicit <T> forces the serializing overload, so even a string value goes
            // through SerializeObject here; the KeyValuePair<string, string> overload below stores
            // text as is.
            return redis.SetString<T>(data.Key, data.Value, expireTime);
        }

        public static async Task<bool> SetStringAsync<T>(this IConnectionMultiplexer redis, KeyValuePair<string, T> data, TimeSpan? expireTime)
        {
            return await redis.SetStringAsync<T>(data.Key, data.Value, expireTime);
        }

        public static bool SetString(this IConnectionMultiplexer redis, KeyValuePair<string, string> data, TimeSpan? expireTime)
        {
            return redis.SetString(data.Key, data.Value, expireTime);
        }

        public static async Task<bool> SetStringAsync(this IConnectionMultiplexer redis, KeyValuePair<string, string> data, TimeSpan? expireTime)
        {
            return await redis.SetStringAsync(data.Key, data.Value, expireTime);
        }

        /// <summary>
        /// Batch writes set no expiry on these keys, unlike the single-key SetString.
        /// </summary>
        public static bool SetStringCollection<T>(this IConnectionMultiplexer redis, ICollection<KeyValuePair<string, T>> data)
        {
            return redis.SetStringCollection(CollectionUtils.NormalizeKeyValuePair(data));
        }

        public static async Task<bool> SetStringCollectionAsync<T>(this IConnectionMultiplexer redis, ICollection<KeyValuePair<string, T>> data)
        {
            return await redis.SetStringCollectionAsync(CollectionUtils.NormalizeKeyValuePair(data));
        }

        public static bool SetStringCollection(this IConnectionMultiplexer redis, ICollection<KeyValuePair<string, string>> data)
        {
            ConnectionLimitUtils.Check();
            // MSET writes every pair in one atomic command and, like SET, discards any TTL the
            // keys had; StackExchange.Redis reports true for it.
            return redis.GetDatabase().StringSet(CollectionUtils.GetKeyValuePairs(data));
        }

        public static async Task<bool> SetStringCollectionAsync(this IConnectionMultiplexer redis, ICollection<KeyValuePair<string, string>> data)
        {
            ConnectionLimitUtils.Check();
            return await redis.GetDatabase().StringSetAsync(CollectionUtils.GetKeyValuePairs(data));
        }

        /// <summary>
        /// The value round-trips through text: it is serialized, GETSET swaps it in atomically, and
        /// the previous text is deserialized into T (null when the key was absent).
        /// </summary>
        public static T SetNewValueAndReturnOldValue<T>(this IConnectionMultiplexer redis, string key, T value)
        {
            return SerializeUtils.DeserializeObject<T>(redis.SetNewValueAndReturnOldValue(key, SerializeUtils.SerializeObject(value)));
        }

        public static async Task<T> SetNewValueAndReturnOldValueAsync<T>(this IConnectionMultiplexer redis, string key, T value)
        {
            return SerializeUtils.DeserializeObject<T>(await redis.SetNewValueAndReturnOldValueAsync(key, SerializeUtils.SerializeObject(value)));
        }

        public static string SetNewValueAndReturnOldValue(this IConnectionMultiplexer redis, string key, string value)
        {
            ConnectionLimitUtils.Check();
            // GETSET applies no expiry and drops any TTL the key had, so the key stays until it is
            // removed or overwritten.
            return redis.GetDatabase().StringGetSet(key, value);
        }

        public static async Task<string> SetNewValueAndReturnOldValueAsync(this IConnectionMultiplexer redis, string key, string value)
        {
            ConnectionLimitUtils.Check();
            return await redis.GetDatabase().StringGetSetAsync(key, value);
        }

        public static long GetStringLength(this IConnectionMultiplexer redis, string key)
        {
            ConnectionLimitUtils.Check();
            // STRLEN counts bytes, not characters, and returns 0 for a missing key; "héllo" stored
            // as UTF-8 gives 6.
            return redis.GetDatabase().StringLength(key);
        }

        public static async Task<long> GetStringLengthAsync(this IConnectionMultiplexer redis, string key)
        {
            ConnectionLimitUtils.Check();
            return await redis.GetDatabase().StringLengthAsync(key);
        }

        public static string GetStringRange(this IConnectionMultiplexer redis, string key, Int32 start, Int32 end)
        {
            ConnectionLimitUtils.Check();
            // GETRANGE offsets are inclusive byte positions and may be negative to count from the
            // end; for "Hello", 0..1 gives "He" and -3..-1 gives "llo".
            return redis.GetDatabase().StringGetRange(key, start, end);
        }

        public static async Task<string> GetStringRangeAsync(this IConnectionMultiplexer redis, string key, Int32 start, Int32 end)
        {
            ConnectionLimitUtils.Check();
            return await redis.GetDatabase().StringGetRangeAsync(key, start, end);
        }

        public static string SetStringRange(this IConnectionMultiplexer redis, string key, Int32 offset, string value)
        {
            ConnectionLimitUtils.Check();
            // SETRANGE overwrites from offset and zero-pads a shorter or missing value; Redis
            // replies with the new length as text. For example, "Hello World" with offset 6 and
            // "Redis" becomes "Hello Redis" and returns "11".
            return redis.GetDatabase().StringSetRange(key, offset, value);
        }

        public static async Task<string> SetStringRangeAsync(this IConnectionMultiplexer redis, string key, Int32 offset, string value)
        {
            ConnectionLimitUtils.Check();
            return await redis.GetDatabase().StringSetRangeAsync(key, offset, value);
        }

        #endregion
    }
}
