/*
 * Extension methods that convert between ordinary collections and StackExchange.Redis values, keys
 * and sorted-set entries. The generic overloads pass each element through SerializeUtils as JSON,
 * while the string overloads cast directly, so text is stored as is. TakeScanPage reads one page
 * of a scan and moves a continuation token on.
 */
using System.Collections.Generic;
using System.Linq;
using StackExchange.Redis;

namespace CYSAREX.Azure.Redis.Utils
{
    internal static class CollectionUtils
    {
        internal static RedisValue[] GetRedisValues<T>(this ICollection<T> values)
        {
            return values.Select(SerializeUtils.SerializeObject).Select(value => (RedisValue)value).ToArray();
        }

        /// <summary>
        /// For an ICollection&lt;string&gt; this overload wins over the generic one, so "abc" is
        /// stored as abc rather than as the JSON "\"abc\"".
        /// </summary>
        internal static RedisValue[] GetRedisValues(this ICollection<string> values)
        {
            return values.Select(value => (RedisValue)value).ToArray();
        }

        internal static ICollection<string> GetValues(this ICollection<RedisValue> values)
        {
            return values.Select(redisValue => redisValue.ToString()).ToList();
        }

        /// <summary>
        /// Each element is read back as JSON; an empty element becomes default(T), e.g. 0 for int.
        /// </summary>
        internal static ICollection<T> GetValues<T>(this ICollection<RedisValue> values)
        {
            return values.Select(redisValue => SerializeUtils.DeserializeObject<T>(redisValue.ToString())).ToList();
        }

        internal static RedisKey[] GetRedisKeys(this ICollection<string> values)
        {
            return values.Select(value => (RedisKey) value).ToArray();
        }

        internal static SortedSetEntry[] GetRedisSortedSetEntries(this IDictionary<string, double> values)
        {
            return values.Select(keyValuePair => new SortedSetEntry(keyValuePair.Key, keyValuePair.Value)).ToArray();
        }

        /// <summary>
        /// Each key is JSON-encoded before it becomes the member, so GetValues&lt;T&gt; can decode
        /// it; scores are kept unchanged.
        /// </summary>
        internal static SortedSetEntry[] GetRedisSortedSetEntries<T>(this IDictionary<T, double> values)
        {
            return
                values.Select(
                    keyValuePair =>
                        new SortedSetEntry(((RedisValue) SerializeUtils.SerializeObject(keyValuePair.Key)),
                            keyValuePair.Value)).ToArray();
        }

        /// <summary>
        /// ToDictionary throws on a repeated key; sorted-set members are unique, so entries read
        /// from one set do not repeat.
        /// </summary>
        internal static IDictionary<string, double> GetValues(this ICollection<SortedSetEntry> values)
        {
            return values.ToDictionary(sortedSetEntry => ((string) sortedSetEntry.Element),
                sortedSetEntry => sortedSetEntry.Score);
        }

        internal static IDictionary<T, double> GetValues<T>(this ICollection<SortedSetEntry> values)
        {
            return values.ToDictionary(
                sortedSetEntry => SerializeUtils.DeserializeObject<T>((string) sortedSetEntry.Element),
                sortedSetEntry => sortedSetEntry.Score);
        }

        /// <summary>
        /// Keys stay raw strings and only values become JSON, giving input for GetKeyValuePairs;
        /// e.g. ("k", 5) becomes ("k", "5").
        /// </summary>
        internal static ICollection<KeyValuePair<string, string>> NormalizeKeyValuePair<T>(this ICollection<KeyValuePair<string, T>> values)
        {
            return values.Select(keyValuePair => new KeyValuePair<string, string>(keyValuePair.Key, SerializeUtils.SerializeObject(keyValuePair.Value))).ToArray();
        }

        /// <summary>
        /// Takes the items of the one server page the token points at, skipping its PageOffset
        /// items, then leaves the token at the start of the next page, or at cursor 0 once the
        /// scan has ended. PageSize is the count asked of the server per page.
        /// </summary>
        internal static List<T> TakeScanPage<T>(this IEnumerable<T> scan, IContinuatorToken token)
        {
            var page = new List<T>();
            using (var items = scan.GetEnumerator())
            {
                var cursor = (IScanningCursor)items;
                while (items.MoveNext())
                {
                    if (cursor.Cursor != token.Cursor)
                    {
                        token.UpdateFromScanningCursor(cursor);
                        return page;
                    }
                    page.Add(items.Current);
                }
            }
            token.Cursor = 0;
            token.PageOffset = 0;
            return page;
        }

        internal static KeyValuePair<RedisKey, RedisValue>[] GetKeyValuePairs(this ICollection<KeyValuePair<string, string>> values)
        {
            return values.Select(keyValuePair => new KeyValuePair<RedisKey, RedisValue>(keyValuePair.Key, keyValuePair.Value)).ToArray();
        }
    }
}
