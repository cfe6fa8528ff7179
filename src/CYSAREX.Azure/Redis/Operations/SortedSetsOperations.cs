/*
 * Exposes sorted-set commands of StackExchange.Redis as extension methods on
 * IConnectionMultiplexer, taking the database from GetDatabase() on every call rather than keeping
 * one. Most operations come as a synchronous method and an Async twin that awaits the matching
 * library task. Typed overloads turn T values into text through SerializeObject or the collection
 * helpers and forward to a string overload. Every method that sends a command calls
 * ConnectionLimitUtils.Check first, and typed overloads never call it themselves, so each path
 * runs the check exactly once. Reads come back as strings or string-to-score dictionaries, and
 * typed reads deserialize those afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CYSAREX.Azure.Redis.Utils;
using StackExchange.Redis;

namespace CYSAREX.Azure.Redis.Operations
{
    /// <summary>
    /// Static so its members can be extension methods; it declares no fields, so calls share
    /// nothing here beyond the multiplexer the caller passes in.
    /// </summary>
    public static class SortedSetsOperations
    {
        #region Adding Operations

        /// <summary>
        /// Add a new value in the specifical Redis sorted set key
        /// </summary>
        /// <param name="redis">Source</param>
        /// <param name="key">The key of the Redis database, namely the key of the Redis sorted set</param>
        /// <param name="value">The value will be added into the redis sorted set</param>
        /// <param name="score">The score will be assigned to this added value.</param>
        /// <returns></returns>
        public static bool AddSortedSetItem<T>(this IConnectionMultiplexer redis, string key, T value, double score)
        {
            // A string argument binds to the non-generic string overload, because C# prefers a
            // non-generic candidate over an equally good generic one, so strings are stored as
            // given while any other T goes through SerializeObject first. Because Redis matches
            // members by exact content, later typed lookups or removals only find this member if
            // the value serializes to the same text again.
            return redis.AddSortedSetItem(key, value.SerializeObject(), score);
        }

        /// <summary>
        /// Runs no check of its own; the overload it awaits performs it before the command is sent.
        /// </summary>
        public static async Task<bool> AddSortedSetItemAsync<T>(this IConnectionMultiplexer redis, string key, T value, double score)
        {
            return await redis.AddSortedSetItemAsync(key, value.SerializeObject(), score);
        }

        /// <summary>
        /// Add a new value in the specifical Redis sorted set key
        /// </summary>
        /// <param name="redis">Source</param>
        /// <param name="key">The key of the Redis database, namely the key of the Redis sorted set</param>
        /// <param name="value">The value will be added into the redis sorted set</param>
        /// <param name="score">The score will be assigned to this added value.</param>
        /// <returns></returns>
        public static bool AddSortedSetItem(this IConnectionMultiplexer redis, string key, string value, double score)
        {
            // Runs before the database is touched; if it throws, no command is sent and nothing is
            // written.
            ConnectionLimitUtils.Check();
            // When.Always adds a new member or overwrites the score of an existing one. The result
            // is true only when the member was new: adding "a" with score 3 to an empty set
            // returns true, and adding "a" again with 7 returns false but still changes its score
            // to 7.
            return redis.GetDatabase().SortedSetAdd(key, value, score, When.Always, CommandFlags.None);
        }

        /// <summary>
        /// Same add-or-update rule and return value as the synchronous form.
        /// </summary>
        public static async Task<bool> AddSortedSetItemAsync(this IConnectionMultiplexer redis, string key, string value, double score)
        {
            ConnectionLimitUtils.Check();
            // The check runs synchronously on the calling thread before the library task is
            // started, because an async method executes up to its first await before yielding.
            return await redis.GetDatabase().SortedSetAddAsync(key, value, score, When.Always, CommandFlags.None);
        }

        /// <summary>
        /// Add a new value in the specifical Redis sorted set key
        /// </summary>
        /// <param name="redis">Source</param>
        /// <param name="key">The key of the Redis database, namely the key of the Redis sorted set</param>
        /// <param name="value">Including both the new added item and the score of the item</param>
        /// <returns></returns>
        public static bool AddSortedSetItem<T>(this IConnectionMultiplexer redis, string key, Tuple<T, double> value)
        {
            // Item1 becomes the member and Item2 its score; a null tuple throws
            // NullReferenceException here, before any check runs or any command is sent.
            return redis.AddSortedSetItem(key, value.Item1.SerializeObject(), value.Item2);
        }

        /// <summary>
        /// Reads the tuple and awaits the string overload, which does the check and the add.
        /// </summary>
        public static async Task<bool> AddSortedSetItemAsync<T>(this IConnectionMultiplexer redis, string key, Tuple<T, double> value)
        {
            return await redis.AddSortedSetItemAsync(key, value.Item1.SerializeObject(), value.Item2);
        }

        /// <summary>
        /// Add a new value in the specifical Redis sorted set key
        /// </summary>
        /// <param name="redis">Source</param>
        /// <param name="key">The key of the Redis database, namely the key of the Redis sorted set</param>
        /// <param name="value">Including both the new added item and the score of the item</param>
        /// <returns>Add successfully or not</returns>
        public static bool AddSortedSetItem(this IConnectionMultiplexer redis, string key, Tuple<string, double> value)
        {
            // Unpacks the tuple and delegates, so the string overload above performs both the
            // check and the add.
            return redis.AddSortedSetItem(key, value.Item1, value.Item2);
        }

        public static async Task<bool> AddSortedSetItemAsync(this IConnectionMultiplexer redis, string key, Tuple<string, double> value)
        {
            return await redis.AddSortedSetItemAsync(key, value.Item1, value.Item2);
        }

        /// <summary>
        /// Dictionary keys become members and values their scores, which means one call cannot list
        /// the same key twice.
        /// </summary>
        public static long AddSortedSetItemCollection<T>(this IConnectionMultiplexer redis, string key, IDictionary<T, double> values)
        {
            // Hands the result of SerializeDictionary to the overload that takes string members,
            // which sends all entries in one command.
            return redis.AddSortedSetItemCollection(key, values.SerializeDictionary());
        }

        public static async Task<long> AddSortedSetItemCollectionAsync<T>(this IConnectionMultiplexer redis, string key, IDictionary<T, double> values)
        {
            return await redis.AddSortedSetItemCollectionAsync(key, values.SerializeDictionary());
        }

        /// <summary>
        /// Adds every entry in a single round trip rather than one command per member.
        /// </summary>
        public static long AddSortedSetItemCollection(this IConnectionMultiplexer redis, string key, IDictionary<string, double> values)
        {
            ConnectionLimitUtils.Check();
            // The returned count covers only members that were not already present: if the set
            // holds {a:1} and the call passes {a:5, b:2}, the result is 1 and the score of a
            // becomes 5. Updated members are changed but not counted.
            return redis.GetDatabase().SortedSetAdd(key, values.GetRedisSortedSetEntries());
        }

        public static async Task<long> AddSortedSetItemCollectionAsync(this IConnectionMultiplexer redis, string key, IDictionary<string, double> values)
        {
            ConnectionLimitUtils.Check();
            // Same counting rule as the synchronous form: only newly added members are counted.
            return await redis.GetDatabase().SortedSetAddAsync(key, values.GetRedisSortedSetEntries());
        }

        #endregion

        #region Counting Operations

        /// <summary>
        /// Count the number of the items in a specifical Redis sorted set key range 
        /// </summary>
        /// <param name="redis">Source</param>
        /// <param name="key">The key of the Redis database, namely the key of the Redis sorted set</param>
        /// <param name="minScore">The lowest count score of the count scope</param>
        /// <param name="maxScore">The highest count score of the count scope</param>
        /// <returns></returns>
        public static long CountSortedSetItems(this IConnectionMultiplexer redis, string key, double minScore = double.NegativeInfinity, double maxScore = double.PositiveInfinity)
        {
            // Defaults of negative and positive infinity count every member. Both bounds are
            // inclusive: with scores 1, 2, 3 and 4, minScore 2 and maxScore 3 give 2.
            ConnectionLimitUtils.Check();
            // A key that does not exist counts as an empty set and yields 0.
            return redis.GetDatabase().SortedSetLength(key, minScore, maxScore);
        }

        public static async Task<long> CountSortedSetItemsAsync(this IConnectionMultiplexer redis, string key, double minScore = double.NegativeInfinity, double maxScore = double.PositiveInfinity)
        {
            ConnectionLimitUtils.Check();
            // Same inclusive bounds and empty-key result as the synchronous count.
            return await redis.GetDatabase().SortedSetLengthAsync(key, minScore, maxScore);
        }

        #endregion

        #region Updating Operations

        /// <summary>
        /// Incremently update the score of a specified value
        /// </summary>
        /// <param name="redis">Source</param>
        /// <param name="key">The key of the Redis database, namely the key of the Redis sorted set</param>
        /// <param name="value">The value to update</param>
        /// <param name="scoreToIncrement">The score will be added</param>
        /// <returns></returns>
        public static double IncrementScoreSortedSetItems<T>(this IConnectionMultiplexer redis, string key, T value, double scoreToIncrement)
        {
            // Serializes the value so the increment targets the member stored under that text; a
            // differently serialized form counts as a separate member.
            return redis.IncrementScoreSortedSetItems(key, value.SerializeObject(), scoreToIncrement);
        }

        public static async Task<double> IncrementScoreSortedSetItemsAsync<T>(this IConnectionMultiplexer redis, string key, T value, double scoreToIncrement)
        {
            return await redis.IncrementScoreSortedSetItemsAsync(key, value.SerializeObject(), scoreToIncrement);
        }

        /// <summary>
        /// Incremently update the score of a specifical sorted set value
        /// </summary>
        /// <param name="redis">Source</param>
        /// <param name="key">The key of the Redis database, namely the key of the Redis sorted set</param>
        /// <param name="value">The value to update</param>
        /// <param name="scoreToIncrement">The score to add</param>
        /// <returns></returns>
        public static double IncrementScoreSortedSetItems(this IConnectionMultiplexer redis, string key, string value, double scoreToIncrement)
        {
            ConnectionLimitUtils.Check();
            // The member's score becomes its old score plus scoreToIncrement, and the new score is
            // returned: 2.5 incremented by 1 returns 3.5, and a negative increment lowers it. A
            // member or key that does not yet exist is created with the increment as its score.
            return redis.GetDatabase().SortedSetIncrement(key, value, scoreToIncrement);
        }

        public static async Task<double> IncrementScoreSortedSetItemsAsync(this IConnectionMultiplexer redis, string key, string value, double scoreToIncrement)
        {
            ConnectionLimitUtils.Check();
            // Same semantics as the synchronous form; the awaited value is the new score.
            return await redis.GetDatabase().SortedSetIncrementAsync(key, value, scoreToIncrement);
        }

        /// <summary>
        /// Intersects multiple sortedsets by a compunted key and store them a new stored sorted set
        /// Intersecting the sortedsets will only let the identical values stay in the result collection
        /// </summary>
        /// <param name="redis">Source</param>
        /// <param name="firstKey">The key of one Redis sorted set in the Redis database for intersecting</param>
        /// <param name="secondKey">Another one Redis sorted set in the Redis database for intersecting</param>
        /// <param name="resultKey">The new sorted set after intersecting the two sorted sets </param>
        /// <param name="scoreOptions">Setup how this operation comput the score of each item in the result sorted set</param>
        /// <returns></returns>
        public static long IntersectionAndStoreSortedSetItems(this IConnectionMultiplexer redis, string firstKey, string secondKey, string resultKey, IntersectionAggregateOptions scoreOptions = IntersectionAggregateOptions.SumBothScores)
        {
            // Uses the two-key form of the library call. Only members present in both sets reach
            // resultKey, and whatever resultKey held before is replaced.
            ConnectionLimitUtils.Check();
            // Scores of shared members are combined according to scoreOptions: a member scored 2
            // in firstKey and 3 in secondKey gets 5 with SumBothScores, 3 with UseMaxScore and 2
            // with UseMinScore. The return value is the number of members now stored at resultKey.
            return redis.GetDatabase().SortedSetCombineAndStore(SetOperation.Intersect, resultKey, firstKey, secondKey, scoreOptions.GetRedisAggregateOption());
        }

        public static async Task<long> IntersectionAndStoreSortedSetItemsAsync(this IConnectionMultiplexer redis, string firstKey, string secondKey, string resultKey, IntersectionAggregateOptions scoreOptions = IntersectionAggregateOptions.SumBothScores)
        {
            ConnectionLimitUtils.Check();
            // Same intersection, aggregation and overwrite rules as the synchronous two-key form.
            return await redis.GetDatabase().SortedSetCombineAndStoreAsync(SetOperation.Intersect, resultKey, firstKey, secondKey, scoreOptions.GetRedisAggregateOption());
        }

         /// <summary>
         /// Simillar with the usage in Redis this.IntersectionAndStoreSortedSetItemsAsync
         /// </summary>
         /// <param name="redis">Source</param>
         /// <param name="keys">The keys of the Redis sortted sets in the database for intersecting</param>
         /// <param name="resultKey">The new sorted set after intersecting the individul sorted sets</param>
         /// <param name="scoreOptions">Setup how this operation comput the score of each item in the result sorted set</param>
         /// <returns></returns>
        public static long IntersectionAndStoreSortedSetItems(this IConnectionMultiplexer redis, ICollection<string> keys, string resultKey, IntersectionAggregateOptions scoreOptions = IntersectionAggregateOptions.SumBothScores)
        {

            // Takes any number of source keys rather than exactly two; the check still runs once
            // for the whole operation.
            ConnectionLimitUtils.Check();
            // GetRedisKeys supplies the source keys. Null weights leave every set's scores
            // unscaled, so aggregation works on raw scores: with the default sum, a member scored
            // 1, 2 and 4 in three sets is stored with 7. A member missing from any one source is
            // left out of resultKey.
            return redis.GetDatabase().SortedSetCombineAndStore(SetOperation.Intersect, resultKey, keys.GetRedisKeys(), null, scoreOptions.GetRedisAggregateOption());
        }

        public static async Task<long> IntersectionAndStoreSortedSetItemsAsync(this IConnectionMultiplexer redis, ICollection<string> keys, string resultKey, IntersectionAggregateOptions scoreOptions = IntersectionAggregateOptions.SumBothScores)
        {
            ConnectionLimitUtils.Check();
            // Same multi-key intersection as the synchronous form, awaited.
            return await redis.GetDatabase().SortedSetCombineAndStoreAsync(SetOperation.Intersect, resultKey, keys.GetRedisKeys(), null, scoreOptions.GetRedisAggregateOption());
        }

        #endregion

        #region Geting Operations



        /// <summary>
        /// Gets a range of sorted set items orderd by their ranks in the sorted set:
        /// For an ascending order, the first item rank is 0, second is 1, so on and so forth.
        /// For a descending order, the first time rank is the count of the items in sorted set minus 1, 
        /// the second item rank is the count of the items in sorted set minus 2, so on and so forth.
        /// The order of the sorted set can be ascending or descending
        /// </summary>
        /// <param name="redis">Source database</param>
        /// <param name="key">The identifier of the sorted set from which to grab the items</param>
        /// <param name="first">The start rank</param>
        /// <param name="last">The stop rank</param>
        /// <param name="order">Order of the sorted set</param>
        /// <returns></returns>
        public static ICollection<T> GetSortedSetItemsOrderByRank<T>(this IConnectionMultiplexer redis, string key, long first = 0, long last = -1, OrderOptions order = OrderOptions.Ascending)
        {
            // Gets the members as strings through the overload below, then DeserializeCollection
            // converts them to T.
            return redis.GetSortedSetItemsOrderByRank(key, first, last, order).DeserializeCollection<T>();
        }

        public static async Task<ICollection<T>> GetSortedSetItemsOrderByRankAsync<T>(this IConnectionMultiplexer redis, string key, long first = 0, long last = -1, OrderOptions order = OrderOptions.Ascending)
        {
            // The await is parenthesised so DeserializeCollection runs on the awaited result and
            // not on the Task object.
            return (await redis.GetSortedSetItemsOrderByRankAsync(key, first, last, order)).DeserializeCollection<T>();
        }

        public static ICollection<string> GetSortedSetItemsOrderByRank(this IConnectionMultiplexer redis, string key, long first = 0, long last = -1, OrderOptions order = OrderOptions.Ascending)
        {
            ConnectionLimitUtils.Check();
            // Ranks are zero based and inclusive at both ends, and negative ranks count back from
            // the end, so the defaults first 0 and last -1 return the whole set. For a five-member
            // set in ascending order, first 1 and last -2 returns the second, third and fourth
            // lowest-scored members. Ranks past the end are clipped, and a missing key yields an
            // empty result.
            return redis.GetDatabase().SortedSetRangeByRank(key, first, last, order.GetRedisOrderOption()).GetValues();
        }

        public static async Task<ICollection<string>> GetSortedSetItemsOrderByRankAsync(this IConnectionMultiplexer redis, string key, long first = 0, long last = -1, OrderOptions order = OrderOptions.Ascending)
        {
            ConnectionLimitUtils.Check();
            // Awaited into a local first so GetValues runs on the returned values rather than on
            // the task.
            var redisValues = await redis.GetDatabase().SortedSetRangeByRankAsync(key, first, last, order.GetRedisOrderOption());
            return redisValues.GetValues();
        }

        /// <summary>
        /// Gets a range of sorted set items orderd by their ranks in the sorted set with their scores in a dictionary
        /// For an ascending order, the first item rank is 0, second is 1, so on and so forth.
        /// For a descending order, the first time rank is the count of the items in sorted set minus 1, 
        /// the second item rank is the count of the items in sorted set minus 2, so on and so forth.
        /// The order of the sorted set can be either of ascending or descending
        /// </summary>
        /// <param name="redis">Source database</param>
        /// <param name="key">The identifier of the sorted set from which to grab the items</param>
        /// <param name="first">The start rank</param>
        /// <param name="last">The stop rank</param>
        /// <param name="order">Order of the sorted set</param>
        /// <returns></returns>
        public static IDictionary<T, double> GetSortedSetItemsOrderByRankWithScore<T>(this IConnectionMultiplexer redis, string key, long first = 0, long last = -1, OrderOptions order = OrderOptions.Ascending)
        {
            // Members become T keys and their scores the dictionary values.
            return redis.GetSortedSetItemsOrderByRankWithScore(key, first, last, order).DeserializeDictionary<T>();
        }

        public static async Task<IDictionary<T, double>> GetSortedSetItemsOrderByRankWithScoreAsync<T>(this IConnectionMultiplexer redis, string key, long first = 0, long last = -1, OrderOptions order = OrderOptions.Ascending)
        {
            // The await is parenthesised so DeserializeDictionary applies to the awaited
            // dictionary.
            return (await redis.GetSortedSetItemsOrderByRankWithScoreAsync(key, first, last, order)).DeserializeDictionary<T>();
        }

        public static IDictionary<string, double> GetSortedSetItemsOrderByRankWithScore(this IConnectionMultiplexer redis, string key, long first = 0, long last = -1, OrderOptions order = OrderOptions.Ascending)
        {
            ConnectionLimitUtils.Check();
            // Same rank rules as GetSortedSetItemsOrderByRank, but each member comes back paired
            // with its score.
            return redis.GetDatabase().SortedSetRangeByRankWithScores(key, first, last, order.GetRedisOrderOption()).GetValues();
        }

        public static async Task<IDictionary<string, double>> GetSortedSetItemsOrderByRankWithScoreAsync(this IConnectionMultiplexer redis, string key, long first = 0, long last = -1, OrderOptions order = OrderOptions.Ascending)
        {
            ConnectionLimitUtils.Check();
            // Awaits the entries with their scores before GetValues converts them into the
            // dictionary.
            var sortedSetEntries = await redis.GetDatabase().SortedSetRangeByRankWithScoresAsync(key, first, last, order.GetRedisOrderOption());
            return sortedSetEntries.GetValues();
        }

        /// <summary>
        /// Gets a range of the sorted set items in a specifical Redis sorted set key with specifical value range
        /// </summary>
        /// <param name="redis">Source</param>
        /// <param name="key">The key of the Redis database, namely the key of the Redis sorted set</param>
        /// <param name="minValue">The minimum value of the value range</param>
        /// <param name="maxValue">The maximum value of the value range</param>
        /// <param name="skip">The number of items to skip</param>
        /// <param name="take">The count of total items to grab </param>
        /// <returns></returns>
        public static ICollection<T> GetSortedSetItemsOrderByValue<T>(this IConnectionMultiplexer redis, string key, string minValue, string maxValue, long skip = 0, long take = -1)
        {
            // minValue and maxValue stay strings even in this generic form, so the range is stated
            // on the stored text, not on T.
            return redis.GetSortedSetItemsOrderByValue(key, minValue, maxValue, skip, take).DeserializeCollection<T>();
        }

        public static async Task<ICollection<T>> GetSortedSetItemsOrderByValueAsync<T>(this IConnectionMultiplexer redis, string key, string minValue, string maxValue, long skip = 0, long take = -1)
        {
            return (await redis.GetSortedSetItemsOrderByValueAsync(key, minValue, maxValue, skip, take)).DeserializeCollection<T>();
        }

        public static ICollection<string> GetSortedSetItemsOrderByValue(this IConnectionMultiplexer redis, string key, string minValue, string maxValue, long skip = 0, long take = -1)
        {
            ConnectionLimitUtils.Check();
            // Lexicographic range over members, inclusive at both ends because of Exclude.None.
            // Redis compares member bytes for this, and the ordering is only meaningful when all
            // members share the same score. skip and take page the matches, and take -1 means no
            // limit, so the defaults return every match.
            return redis.GetDatabase().SortedSetRangeByValue(key, minValue, maxValue, Exclude.None, skip, take).GetValues();
        }

        public static async Task<ICollection<string>> GetSortedSetItemsOrderByValueAsync(this IConnectionMultiplexer redis, string key, string minValue, string maxValue, long skip = 0, long take = -1)
        {
            ConnectionLimitUtils.Check();
            // Same lexicographic range and paging as the synchronous form.
            var redisValues = await redis.GetDatabase().SortedSetRangeByValueAsync(key, minValue, maxValue, Exclude.None, skip, take);
            return redisValues.GetValues();
        }

        /// <summary>
        /// Gets a range of the sortedset items in the specifical sortsed set key   with specifical score range
        /// </summary>
        /// <param name="redis">Source</param>
        /// <param name="key">The key of the Redis database, namely the key of the Redis sorted set</param>
        /// <param name="min">The minimum of the scope</param>
        /// <param name="max">The maximum of the scope</param>
        /// <param name="skip">The number of items to be skipped</param>
        /// <param name="take">The number of items to be grubbed.</param>
        /// <param name="order">Ascending or Descending order</param>
        /// <returns></returns>
        public static ICollection<T> GetSortedSetItemsOrderByScore<T>(this IConnectionMultiplexer redis, string key, double min = double.NegativeInfinity, double max = double.PositiveInfinity, long skip = 0, long take = -1, OrderOptions order = OrderOptions.Ascending)
        {
            // Converts the string members from the score query below back into T.
            return redis.GetSortedSetItemsOrderByScore(key, min, max, skip, take, order).DeserializeCollection<T>();
        }

        public static async Task<ICollection<T>> GetSortedSetItemsOrderByScoreAsync<T>(this IConnectionMultiplexer redis, string key, double min = double.NegativeInfinity, double max = double.PositiveInfinity, long skip = 0, long take = -1, OrderOptions order = OrderOptions.Ascending)
        {
            return (await redis.GetSortedSetItemsOrderByScoreAsync(key, min, max, skip, take, order)).DeserializeCollection<T>();
        }
        /// <summary>
        /// Gets a range of the sortedset items in the specifical sortsed set key   with specifical score range
        /// </summary>
        /// <param name="redis">Source</param>
        /// <param name="key">The key of the Redis database, namely the key of the Redis sorted set</param>
        /// <param name="min">The minimum of the scope</param>
        /// <param name="max">The maximum of the scope</param>
        /// <param name="skip">The number of items to be skipped</param>
        /// <param name="take">The number of items to be grubbed.</param>
        /// <param name="order">Ascending or Descending order</param>
        /// <returns></returns>
        public static ICollection<string> GetSortedSetItemsOrderByScore(this IConnectionMultiplexer redis, string key, double min = double.NegativeInfinity, double max = double.PositiveInfinity, long skip = 0, long take = -1, OrderOptions order = OrderOptions.Ascending)
        {
            ConnectionLimitUtils.Check();
            // Score bounds are inclusive and the defaults span every score. skip and take apply
            // after ordering, which allows paging: skip 10 with take 10 returns the 11th to 20th
            // matching members. take -1 removes the limit.
            return redis.GetDatabase().SortedSetRangeByScore(key, min, max, Exclude.None, order.GetRedisOrderOption(), skip, take).GetValues();
        }

        public static async Task<ICollection<string>> GetSortedSetItemsOrderByScoreAsync(this IConnectionMultiplexer redis, string key, double min = double.NegativeInfinity, double max = double.PositiveInfinity, long skip = 0, long take = -1, OrderOptions order = OrderOptions.Ascending)
        {
            ConnectionLimitUtils.Check();
            // Awaited into a local so GetValues works on the returned values.
            var redisValues = await redis.GetDatabase().SortedSetRangeByScoreAsync(key, min, max, Exclude.None, order.GetRedisOrderOption(), skip, take);
            return redisValues.GetValues();
        }

        /// <summary>
        /// Gets a range of the sortedset items with scores in a Dictionary in the specifical sortsed set key   with specifical score range
        /// </summary>
        /// <param name="redis">Source</param>
        /// <param name="key">The key of the Redis database, namely the key of the Redis sorted set</param>
        /// <param name="min">The minimum of the scope</param>
        /// <param name="max">The maximum of the scope</param>
        /// <param name="skip">The number of items to be skipped</param>
        /// <param name="take">The number of items to be grubbed.</param>
        /// <param name="order">Ascending or Descending order</param>
        /// <returns></returns>
        public static IDictionary<T, double> GetSortedSetItemsOrderByScoreWithScore<T>(this IConnectionMultiplexer redis, string key, double min = double.NegativeInfinity, double max = double.PositiveInfinity, long skip = 0, long take = -1, OrderOptions order = OrderOptions.Ascending)
        {
            // Keeps the scores, and also converts the members back into T keys.
            return redis.GetSortedSetItemsOrderByScoreWithScore(key, min, max, skip, take, order).DeserializeDictionary<T>();
        }

        public static async Task<IDictionary<T, double>> GetSortedSetItemsOrderByScoreWithScoreAsync<T>(this IConnectionMultiplexer redis, string key, double min = double.NegativeInfinity, double max = double.PositiveInfinity, long skip = 0, long take = -1, OrderOptions order = OrderOptions.Ascending)
        {
            return (await redis.GetSortedSetItemsOrderByScoreWithScoreAsync(key, min, max, skip, take, order)).DeserializeDictionary<T>();
        }

        /// <summary>
        /// Gets a range of the sortedset items with scores in a Dictionary in the specifical sortsed set key   with specifical score range
        /// </summary>
        /// <param name="redis">Source</param>
        /// <param name="key">The key of the Redis database, namely the key of the Redis sorted set</param>
        /// <param name="min">The minimum of the scope</param>
        /// <param name="max">The maximum of the scope</param>
        /// <param name="skip">The number of items to be skipped</param>
        /// <param name="take">The number of items to be grubbed.</param>
        /// <param name="order">Ascending or Descending order</param>
        /// <returns></returns>
        public static IDictionary<string, double> GetSortedSetItemsOrderByScoreWithScore(this IConnectionMultiplexer redis, string key, double min = double.NegativeInfinity, double max = double.PositiveInfinity, long skip = 0, long take = -1, OrderOptions order = OrderOptions.Ascending)
        {
            ConnectionLimitUtils.Check();
            // Same range, paging and order rules as the score query above, but each member keeps
            // its score in the dictionary.
            return redis.GetDatabase().SortedSetRangeByScoreWithScores(key, min, max, Exclude.None, order.GetRedisOrderOption(), skip, take).GetValues();
        }

        public static async Task<IDictionary<string, double>> GetSortedSetItemsOrderByScoreWithScoreAsync(this IConnectionMultiplexer redis, string key, double min = double.NegativeInfinity, double max = double.PositiveInfinity, long skip = 0, long take = -1, OrderOptions order = OrderOptions.Ascending)
        {
            ConnectionLimitUtils.Check();
            // Same query as the synchronous form; the entries are awaited before conversion.
            var sortedSetEntries = await redis.GetDatabase().SortedSetRangeByScoreWithScoresAsync(key, min, max, Exclude.None, order.GetRedisOrderOption(), skip, take);
            return sortedSetEntries.GetValues();
        }

        /// <summary>
        /// Grabs the rank of an item in the sorted set. The order of the returned item rank is determined by the ordering of the sortedset.
        /// As for the order for ranking is the ordering of the sorted set in Redis, please be reminded.
        /// </summary>
        /// <param name="redis">Source</param>
        /// <param name="key">The key of the Redis database, namely the key of the Redis sorted set</param>
        /// <param name="value">Original value</param>
        /// <param name="order">The order of sorted set to be found. for the descending sortedset, the first element's rank is the count of items in the sortedset minus 1, the second element's rank is the count of items in the sortedset - 2, so on and so forth; for the ascending sortedset, the first element's rank is 0, the second element is 1, so on and so forth</param>
        /// <returns></returns>
        public static long? GetRankSortedSetItem<T>(this IConnectionMultiplexer redis, string key, T value, OrderOptions order = OrderOptions.Ascending)
        {
            // The value is serialized just as it was when added; if the stored text differs, the
            // member is not found and the result is null.
            return redis.GetRankSortedSetItem(key, value.SerializeObject(), order);
        }

        public static async Task<long?> GetRankSortedSetItemAsync<T>(this IConnectionMultiplexer redis, string key, T value, OrderOptions order = OrderOptions.Ascending)
        {
            return await redis.GetRankSortedSetItemAsync(key, value.SerializeObject(), order);
        }

        /// <summary>
        /// Grabs the rank of an item in the sorted set. The order of the returned item rank is determined by the ordering of the sortedset.
        /// As for the order for ranking is the ordering of the sorted set in Redis, please be reminded.
        /// </summary>
        /// <param name="redis">Source</param>
        /// <param name="key">The key of the Redis database, namely the key of the Redis sorted set</param>
        /// <param name="value">Original value</param>
        /// <param name="order">The order of sorted set to be found. for the descending sortedset, the first element's rank is the count of items in the sortedset minus 1, the second element's rank is the count of items in the sortedset - 2, so on and so forth; for the ascending sortedset, the first element's rank is 0, the second element is 1, so on and so forth</param>
        /// <returns></returns>
        public static long? GetRankSortedSetItem(this IConnectionMultiplexer redis, string key, string value, OrderOptions order = OrderOptions.Ascending)
        {
            ConnectionLimitUtils.Check();
            // Returns null when the key or the member does not exist, so callers must not read
            // null as rank 0. In ascending order the lowest-scored member has rank 0, and equal
            // scores are ordered by member text.
            return redis.GetDatabase().SortedSetRank(key, value, order.GetRedisOrderOption());
        }

        public static async Task<long?> GetRankSortedSetItemAsync(this IConnectionMultiplexer redis, string key, string value, OrderOptions order = OrderOptions.Ascending)
        {
            ConnectionLimitUtils.Check();
            // Same null-for-missing result as the synchronous form.
            return await redis.GetDatabase().SortedSetRankAsync(key, value, order.GetRedisOrderOption());
        }

        #endregion

        #region Removing Operations

        /// <summary>
        /// Remote a item in a specifical Redis sorted set key
        /// </summary>
        /// <param name="redis">Source</param>
        /// <param name="key">The key of the Redis database, namely the key of the Redis sorted set</param>
        /// <param name="value">Remote which value in the value range.</param>
        /// <returns></returns>
        public static bool RemoteSortedSetItem<T>(this IConnectionMultiplexer redis, string key, T value)
        {
            // Removal matches the serialized text exactly, so the value must serialize as it did
            // when it was added.
            return redis.RemoteSortedSetItem(key, value.SerializeObject());
        }

        public static async Task<bool> RemoteSortedSetItemAsync<T>(this IConnectionMultiplexer redis, string key, T value)
        {
            return await redis.RemoteSortedSetItemAsync(key, value.SerializeObject());
        }

        /// <summary>
        /// Remote a item in a specifical Redis sorted set key
        /// </summary>
        /// <param name="redis">Source</param>
        /// <param name="key">The key of the Redis database, namely the key of the Redis sorted set</param>
        /// <param name="value">Remote which value in the value range.</param>
        /// <returns></returns>
        public static bool RemoteSortedSetItem(this IConnectionMultiplexer redis, string key, string value)
        {
            ConnectionLimitUtils.Check();
            // True only if the member existed and was removed; a missing member or missing key
            // gives false.
            return redis.GetDatabase().SortedSetRemove(key, value);
        }

        public static async Task<bool> RemoteSortedSetItemAsync(this IConnectionMultiplexer redis, string key, string value)
        {
            ConnectionLimitUtils.Check();
            return await redis.GetDatabase().SortedSetRemoveAsync(key, value);
        }

        /// <summary>
        /// Remote the items in a specifical Redis sorted set key
        /// </summary>
        /// <param name="redis">Source</param>
        /// <param name="key">The key of the Redis database, namely the key of the Redis sorted set</param>
        /// <param name="value">Remote which value in the value range.</param>
        /// <returns></returns>
        public static long RemoteSortedSetItemCollection<T>(this IConnectionMultiplexer redis, string key, ICollection<T> value)
        {
            // Serializes every element and removes them all in one command through the string
            // overload.
            return redis.RemoteSortedSetItemCollection(key, value.SerializeCollection());
        }

        public static async Task<long> RemoteSortedSetItemCollectionAsync<T>(this IConnectionMultiplexer redis, string key, ICollection<T> value)
        {
            return await redis.RemoteSortedSetItemCollectionAsync(key, value.SerializeCollection());
        }

        /// <summary>
        /// Remote the items in a specifical Redis sorted set key
        /// </summary>
        /// <param name="redis">Source</param>
        /// <param name="key">The key of the Redis database, namely the key of the Redis sorted set</param>
        /// <param name="value">Remote which value in the value range.</param>
        /// <returns></returns>
        public static long RemoteSortedSetItemCollection(this IConnectionMultiplexer redis, string key, ICollection<string> value)
        {
            ConnectionLimitUtils.Check();
            // All members go out in one command. The count covers only members that existed, so
            // passing a, b and x against a set holding a and b returns 2; a member listed twice is
            // removed and counted once.
            return redis.GetDatabase().SortedSetRemove(key, value.GetRedisValues());
        }

        public static async Task<long> RemoteSortedSetItemCollectionAsync(this IConnectionMultiplexer redis, string key, ICollection<string> value)
        {
            ConnectionLimitUtils.Check();
            // Same counting rule as the synchronous form.
            return await redis.GetDatabase().SortedSetRemoveAsync(key, value.GetRedisValues());
        }

        /// <summary>
        /// Remote the items in a specifical Redis sorted set key with specifical value range
        /// </summary>
        /// <param name="redis">Source</param>
        /// <param name="key">The key of the Redis database, namely the key of the Redis sorted set</param>
        /// <param name="minvalue">The minimum value of the value range</param>
        /// <param name="maxvalue">The maximum value of the value range</param>
        /// <returns></returns>
        public static long RemoveSortedSetItemsByValue<T>(this IConnectionMultiplexer redis, string key, T minvalue, T maxvalue)
        {
            // Both bounds are serialized and compared as text, so the range follows the byte order
            // of the serialized forms, not the natural ordering of T.
            return redis.RemoveSortedSetItemsByValue(key, minvalue.SerializeObject(), maxvalue.SerializeObject());
        }

        public static async Task<long> RemoveSortedSetItemsByValueAsync<T>(this IConnectionMultiplexer redis, string key, T minvalue, T maxvalue)
        {
            return await redis.RemoveSortedSetItemsByValueAsync(key, minvalue.SerializeObject(), maxvalue.SerializeObject());
        }

        /// <summary>
        /// Remote the items in a specifical Redis sorted set key with specifical value range
        /// </summary>
        /// <param name="redis">Source</param>
        /// <param name="key">The key of the Redis database, namely the key of the Redis sorted set</param>
        /// <param name="minvalue">The minimum value of the value range</param>
        /// <param name="maxvalue">The maximum value of the value range</param>
        /// <returns></returns>
        public static long RemoveSortedSetItemsByValue(this IConnectionMultiplexer redis, string key, string minvalue, string maxvalue)
        {
            ConnectionLimitUtils.Check();
            // Inclusive lexicographic removal, meaningful under the same equal-score condition as
            // the value query; returns how many members were deleted.
            return redis.GetDatabase().SortedSetRemoveRangeByValue(key, minvalue, maxvalue);
        }

        public static async Task<long> RemoveSortedSetItemsByValueAsync(this IConnectionMultiplexer redis, string key, string minvalue, string maxvalue)
        {
            ConnectionLimitUtils.Check();
            return await redis.GetDatabase().SortedSetRemoveRangeByValueAsync(key, minvalue, maxvalue);
        }

        /// <summary>
        /// Remote the items in a specifical Redis sorted set key with specifical rank range
        /// </summary>
        /// <param name="redis">Source</param>
        /// <param name="key">The key of the Redis database, namely the key of the Redis sorted set</param>
        /// <param name="start">The start rank of the rank range</param>
        /// <param name="stop">The stop rank of the rank range</param>
        /// <returns></returns>
        public static long RemoveSortedSetItemsByRank(this IConnectionMultiplexer redis, string key, long start, long stop)
        {
            ConnectionLimitUtils.Check();
            // Inclusive rank range with the same negative-index rules as the rank query: start 0
            // and stop -1 empties the set, and start 0 and stop 2 removes the three lowest-scored
            // members. Returns the number of members removed.
            return redis.GetDatabase().SortedSetRemoveRangeByRank(key, start, stop);
        }

        public static async Task<long> RemoveSortedSetItemsByRankAsync(this IConnectionMultiplexer redis, string key, long start, long stop)
        {
            ConnectionLimitUtils.Check();
            return await redis.GetDatabase().SortedSetRemoveRangeByRankAsync(key, start, stop);
        }

        /// <summary>
        /// Remote the items in a specifical Redis sorted set key
        /// </summary>
        /// <param name="redis">Source</param>
        /// <param name="key">The key of the Redis database, namely the key of the Redis sorted set</param>
        /// <param name="min">The minimum score of the score range</param>
        /// <param name="max">The maximum score of the score range</param>
        public static long RemoveSortedSetItemsByScore(this IConnectionMultiplexer redis, string key, double min, double max)
        {
            ConnectionLimitUtils.Check();
            // Inclusive score bounds: with scores 1, 2, 3 and 4, min 2 and max 3 removes two
            // members and returns 2. Infinite values can be passed for open ends.
            return redis.GetDatabase().SortedSetRemoveRangeByScore(key, min, max);
        }

        public static async Task<long> RemoveSortedSetItemsByScoreAsync(this IConnectionMultiplexer redis, string key, double min, double max)
        {
            ConnectionLimitUtils.Check();
            // Same inclusive removal and returned count as the synchronous form.
            return await redis.GetDatabase().SortedSetRemoveRangeByScoreAsync(key, min, max);
        }

        #endregion

        #region Key Search

        /// <summary>
        /// Iteraters all the items in the sortedset requested and stores the iteration process data in the continuation token. Getting N nubmer of items each time, and continues iterating until the continuation token indicates "it's done"
        /// </summary>
        /// <param name="redis">Source database</param>
        /// <param name="key">The key or the name of the set to be scanned</param>
        /// <param name="token"></param>
        /// <returns></returns>
        public static IDictionary<string, double> SelectSortedSetItems(this IConnectionMultiplexer redis, string key, IContinuatorToken token, string pattern = "")
        {
            ConnectionLimitUtils.Check();

            // The database is taken once and used for a single scan request.
            var database = redis.GetDatabase();
            RedisKey redisKey = key;
            // The string key and pattern become library types through their implicit conversions.
            RedisValue redisPattern = pattern;
            // The named arguments select the scan overload that accepts a cursor and a page
            // offset, so a scan can resume from the position the token carries. pageSize is the
            // batch size requested from the server on each round trip.
            IEnumerable<SortedSetEntry> enumerator =
                    database.SortedSetScan(
                                            key: redisKey,
                                            pattern: redisPattern,
                                            pageSize: token.PageSize,
                                            cursor: token.Cursor,
                                            pageOffset: token.PageOffset);
            // The scan position passes between calls only through the token, so callers must
            // hand the same token back to continue a scan. TakeScanPage takes the entries of one
            // server page and moves the token on; GetValues turns the entries into a
            // member-to-score dictionary. This scan has only a synchronous form.
            return enumerator.TakeScanPage(token).GetValues();
        }

        public static IDictionary<T, double> SelectSortedSetItems<T>(this IConnectionMultiplexer redis, string key, IContinuatorToken token, string pattern = "")
        {
            // Uses the same token as the string scan, so both forms move the same cursor forward;
            // only the members are converted to T.
            return redis.SelectSortedSetItems(key, token, pattern).DeserializeDictionary<T>();
        }

        #endregion

        /// <summary>
        /// Get the score of the specified item in a sorted set
        /// </summary>
        /// <param name="redis">Source</param>
        /// <param name="key">The key of the Redis database, namely the key of the Redis sorted set</param>
        /// <param name="value">The item to search the associative score</param>
        /// <returns></returns>
        public static double? GetSortedSetItemScore(this IConnectionMultiplexer redis, string key, string value)
        {
            ConnectionLimitUtils.Check();
            // Returns null when the key or the member is absent, which tells a missing member
            // apart from a stored score of 0.
            return redis.GetDatabase().SortedSetScore(key, value);
        }

        public static async Task<double?> GetSortedSetItemScoreAsync(this IConnectionMultiplexer redis, string key, string value)
        {
            ConnectionLimitUtils.Check();
            // Same null-for-missing result as the synchronous form.
            return await redis.GetDatabase().SortedSetScoreAsync(key, value);
        }

        /// <summary>
        /// Get the score of the specified item in a sorted set
        /// </summary>
        /// <param name="redis">Source</param>
        /// <param name="key">The key of the Redis database, namely the key of the Redis sorted set</param>
        /// <param name="value">The item to search the associative score</param>
        /// <returns></returns>
        public static double? GetSortedSetItemScore<T>(this IConnectionMultiplexer redis, string key, T value)
        {
            // Serializes the value to find its stored text; a member stored under different text
            // yields null.
            return redis.GetSortedSetItemScore(key, value.SerializeObject());
        }

        public static async Task<double?> GetSortedSetItemScoreAsync<T>(this IConnectionMultiplexer redis, string key, T value)
        {
            return await redis.GetSortedSetItemScoreAsync(key, value.SerializeObject());
        }

        /// <summary>
        /// Unions the sortedsets by a compunted key and store them a new stored sorted set
        /// Unionizing the sortedsets will merge two sorted sets by their value
        /// </summary>
        /// <param name="redis">Source</param>
        /// <param name="firstKey">The key of one Redis sorted set in the Redis database for unionizing</param>
        /// <param name="secondKey">The key of another one Redis sorted set in the Redis database for unionizing</param>
        /// <param name="resultKey">The new stored sorted set after the unionizing process</param>
        /// <param name="scoreOptions">The way to compunt the score of a item in the stored sorted set</param>
        /// <returns></returns>
        public static long UnionAndStoreSortedSetItems(this IConnectionMultiplexer redis, string firstKey, string secondKey, string resultKey, IntersectionAggregateOptions scoreOptions = IntersectionAggregateOptions.SumBothScores)
        {
            // Union counterpart of the two-key intersection; the check runs once before the
            // combine.
            ConnectionLimitUtils.Check();
            // Every member of either set reaches resultKey, replacing whatever was stored there. A
            // member found in only one set keeps its score, and a member in both is combined by
            // scoreOptions, so scores 2 and 3 become 5 under the default sum. Returns the size of
            // resultKey.
            return redis.GetDatabase().SortedSetCombineAndStore(SetOperation.Union, resultKey, firstKey, secondKey, scoreOptions.GetRedisAggregateOption());
        }

        public static async Task<long> UnionAndStoreSortedSetItemsAsync(this IConnectionMultiplexer redis, string firstKey, string secondKey, string resultKey, IntersectionAggregateOptions scoreOptions = IntersectionAggregateOptions.SumBothScores)
        {
            ConnectionLimitUtils.Check();
            // Same union, aggregation and overwrite rules as the synchronous two-key form.
            return await redis.GetDatabase().SortedSetCombineAndStoreAsync(SetOperation.Union, resultKey, firstKey, secondKey, scoreOptions.GetRedisAggregateOption());
        }

        /// <summary>
        /// A plural version of this.UnionAndStoreSortedSetItemsAsync used in Redis
        /// </summary>
        /// <param name="redis">Source</param>
        /// <param name="keys">The keys of multiple Redis sorted sets in the database for unionizing</param>
        /// <param name="resultKey">The key of the new stored sorted set after the unionizing process</param>
        /// <param name="scoreOptions">The way to compunt the score of a item in the stored sorted set</param>
        /// <returns></returns>
        public static long UnionAndStoreSortedSetItems(this IConnectionMultiplexer redis, ICollection<string> keys, string resultKey, IntersectionAggregateOptions scoreOptions = IntersectionAggregateOptions.SumBothScores)
        {
            ConnectionLimitUtils.Check();
            // Null weights keep every set's scores unscaled; with the default sum, a member scored
            // 1 in one set and 4 in another is stored with 5, while a member present in only one
            // source keeps its own score.
            return redis.GetDatabase().SortedSetCombineAndStore(SetOperation.Union, resultKey, keys.GetRedisKeys(), null, scoreOptions.GetRedisAggregateOption());
        }

        public static async Task<long> UnionAndStoreSortedSetItemsAsync(this IConnectionMultiplexer redis, ICollection<string> keys, string resultKey, IntersectionAggregateOptions scoreOptions = IntersectionAggregateOptions.SumBothScores)
        {
            ConnectionLimitUtils.Check();
            // Same multi-key union as the synchronous form, awaited.
            return await redis.GetDatabase().SortedSetCombineAndStoreAsync(SetOperation.Union, resultKey, keys.GetRedisKeys(), null, scoreOptions.GetRedisAggregateOption());
        }

        #region Enumerations
        /// <summary>
        /// The order of the sorted set. In Ascending orders, the first item rank is 0, second is 1, so on and so forth.
        /// And for Descending orders, the first element rank is n-1, the second is n-2, so on and so forth. n is the count of the set
        /// </summary>
        public enum OrderOptions
        {
            /// <summary>
            /// Ascending means the first item rank is 0, second is 1, so on and so forth.
            /// </summary>
            Ascending,
            /// <summary>
            /// Descending means the first time rank is the count of the items in sorted set minus 1, 
            /// the second item rank is the count of the items in sorted set minus 2, so on and so forth
            /// </summary>
            Descending
        }

        /// <summary>
        /// Choose different score aggregating ways in operations called intersection or union
        /// </summary>
        public enum IntersectionAggregateOptions
        {
            /// <summary>
            /// Choose the maximum score
            /// </summary>
            UseMaxScore,
            /// <summary>
            /// Choose the minimum score.
            /// </summary>
            UseMinScore,
            /// <summary>
            /// The summary of the scores will be the score of the new item. 
            /// Sum by default in Redis
            /// </summary>
            SumBothScores
        }
        #endregion

        #region Private

        /// <summary>
        /// Maps the public aggregation choice to the library's Aggregate for both intersection and
        /// union.
        /// </summary>
        private static Aggregate GetRedisAggregateOption(this IntersectionAggregateOptions data)
        {
            switch (data)
            {
                case IntersectionAggregateOptions.UseMaxScore:
                    return Aggregate.Max;
                case IntersectionAggregateOptions.UseMinScore:
                    return Aggregate.Min;
                case IntersectionAggregateOptions.SumBothScores:
                    return Aggregate.Sum;
                default:
                    // Any value outside the three named members, such as an integer cast to the
                    // enum, falls back to Sum here.
                    return Aggregate.Sum;
            }
        }

        /// <summary>
        /// Maps OrderOptions to the library's Order for the rank and score queries.
        /// </summary>
        private static Order GetRedisOrderOption(this OrderOptions data)
        {
            switch (data)
            {
                case OrderOptions.Ascending:
                    return Order.Ascending;
                case OrderOptions.Descending:
                    return Order.Descending;
                default:
                    // Values outside the two named members fall back to ascending order rather
                    // than throwing.
                    return Order.Ascending;
            }
        }

        #endregion
    }
}
