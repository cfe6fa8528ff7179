/*
 * Extension methods on IConnectionMultiplexer wrap the Redis set commands of StackExchange.Redis,
 * each in a synchronous and an asynchronous form. Every method that talks to the server first
 * calls ConnectionLimitUtils.Check, then gets a database with GetDatabase and sends exactly one
 * command. Generic overloads either serialize a T, or a collection of T, through SerializeUtils
 * and delegate to the string overload, or call the string overload and deserialize its reply. Set
 * membership is therefore decided by the serialized text. Collections are converted by the
 * GetRedisValues, GetRedisKeys and GetValues helpers from the Utils namespace.
 */
using StackExchange.Redis;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CYSAREX.Azure.Redis.Utils;

namespace CYSAREX.Azure.Redis.Operations
{
    /// <summary>
    /// The class holds no fields, so calls share nothing except the server-side keys they name and,
    /// for the scan method, the token the caller passes in.
    /// </summary>
    public static class SetsOperations
    {
        #region AddSetItem

        /// <summary>
        /// A plain string argument binds to the non-generic string overload, because C# prefers a
        /// non-generic method when both fit equally well, so plain strings are stored raw. Only an
        /// explicit type argument such as AddSetItem&lt;string&gt; sends a string through
        /// SerializeObject. Other types are serialized first, and SADD then compares members by
        /// that serialized text.
        /// </summary>
        static public bool AddSetItem<T>(this IConnectionMultiplexer redis, string key, T value) => redis.AddSetItem(key, SerializeUtils.SerializeObject(value));

        /// <summary>
        /// The value is serialized synchronously on the calling thread before the command is
        /// issued; only the server round trip is awaited.
        /// </summary>
        static async public Task<bool> AddSetItemAsync<T>(this IConnectionMultiplexer redis, string key, T value) => await redis.AddSetItemAsync(key, SerializeUtils.SerializeObject(value));

        /// <summary>
        /// Добавляет один элемент в множество
        /// </summary>
        public static bool AddSetItem(this IConnectionMultiplexer redis, string key, string value)
        {
            // Check runs before GetDatabase, so if it throws, no command reaches the server.
            ConnectionLimitUtils.Check();
            // SADD returns true only when the member was not already present; adding an existing
            // member leaves the set unchanged and returns false. A missing key is created as a new
            // set holding this one member.
            return redis.GetDatabase().SetAdd(key, value);
        }

        /// <summary>
        /// Добавляет один элемент в множество
        /// </summary>
        static async public Task<bool> AddSetItemAsync(this IConnectionMultiplexer redis, string key, string value)
        {
            // In an async method this call still runs synchronously before the first await, so an
            // exception from it surfaces through the returned task.
            ConnectionLimitUtils.Check();
            // The task completes with the same true/false meaning as the synchronous form: true
            // for a new member, false for one already present.
            return await redis.GetDatabase().SetAddAsync(key, value);
        }
        #endregion

        #region AddSetItemCollection
        /// <summary>
        /// Добавляет несколько элементов в множество
        /// </summary>
        static public long AddSetItemCollection<T>(this IConnectionMultiplexer redis, string key, ICollection<T> values) => redis.AddSetItemCollection(key, SerializeUtils.SerializeCollection(values));

        /// <summary>
        /// SerializeCollection turns every element into its string form before the single SADD, so
        /// two elements that serialize to the same text count as one member.
        /// </summary>
        static async public Task<long> AddSetItemCollectionAsync<T>(this IConnectionMultiplexer redis, string key, ICollection<T> values) => await redis.AddSetItemCollectionAsync(key, SerializeUtils.SerializeCollection(values));

        /// <summary>
        /// Добавляет несколько элементов в множество
        /// </summary>
        static public long AddSetItemCollection(this IConnectionMultiplexer redis, string key, ICollection<string> values)
        {
            ConnectionLimitUtils.Check();
            // The returned count covers only members that were new. For a set {a} and values [a,
            // b, b] the reply is 1, because a already existed and the repeated b is added only
            // once.
            return redis.GetDatabase().SetAdd(key, values.GetRedisValues());
        }

        /// <summary>
        /// Добавляет несколько элементов в множество
        /// </summary>
        static async public Task<long> AddSetItemCollectionAsync(this IConnectionMultiplexer redis, string key, ICollection<string> values)
        {
            ConnectionLimitUtils.Check();
            // All values go in one SADD command rather than one call per value, so the server
            // applies the whole batch as a single step.
            return await redis.GetDatabase().SetAddAsync(key, values.GetRedisValues());
        }
        #endregion

        #region CountItems
        /// <summary>
        /// Возвращает количество элементов в множестве, если значение не является множеством, выбрасывается исключение
        /// </summary>
        public static long CountSetItems(this IConnectionMultiplexer redis, string key)
        {
            ConnectionLimitUtils.Check();
            // SCARD reports 0 for a key that does not exist. Redis deletes a set when its last
            // member is removed, so a missing key and an emptied set give the same answer.
            return redis.GetDatabase().SetLength(key);
        }

        /// <summary>
        /// Возвращает количество элементов в множестве, если значение не является множеством, выбрасывается исключение
        /// </summary>
        static public async Task<long> CountSetItemsAsync(this IConnectionMultiplexer redis, string key)
        {
            ConnectionLimitUtils.Check();
            // The same count as the synchronous form; the set is not changed by reading it.
            return await redis.GetDatabase().SetLengthAsync(key);
        }
        #endregion

        #region DifferenceSetItems
        /// <summary>
        /// Возвращает коллекцию элементов, которые входят в первый набор, но не входят во второй набор
        /// </summary>
        public static ICollection<T> DifferenceSetItems<T>(this IConnectionMultiplexer redis, string firstKey, string secondKey) => SerializeUtils.DeserializeCollection<T>(redis.DifferenceSetItems(firstKey, secondKey));

        /// <summary>
        /// Возвращает коллекцию элементов, которые входят в первый набор, но не входят во второй набор
        /// </summary>
        static public async Task<ICollection<T>> DifferenceSetItemsAsync<T>(this IConnectionMultiplexer redis, string firstKey, string secondKey) => SerializeUtils.DeserializeCollection<T>(await redis.DifferenceSetItemsAsync(firstKey, secondKey));

        /// <summary>
        /// Возвращает коллекцию элементов, которые входят в первый набор, но не входят во второй набор
        /// </summary>
        static public ICollection<string> DifferenceSetItems(this IConnectionMultiplexer redis, string firstKey, string secondKey)
        {
            ConnectionLimitUtils.Check();
            // SDIFF keeps the members of firstKey that are absent from secondKey, so swapping the
            // keys changes the result. With first {a, b, c} and second {b, d} the reply is {a, c},
            // while the reverse order gives {d}. A missing key counts as an empty set.
            return redis.GetDatabase().SetCombine(SetOperation.Difference, firstKey, secondKey).GetValues();
        }

        /// <summary>
        /// Возвращает коллекцию элементов, которые входят в первый набор, но не входят во второй набор
        /// </summary>
        static public async Task<ICollection<string>> DifferenceSetItemsAsync(this IConnectionMultiplexer redis, string firstKey, string secondKey)
        {
            ConnectionLimitUtils.Check();
            // The parentheses make the await finish before GetValues converts the reply array into
            // strings.
            return (await redis.GetDatabase().SetCombineAsync(SetOperation.Difference, firstKey, secondKey)).GetValues();
        }

        /// <summary>
        /// Возвращает коллекцию элементов, которые входят в первый набор, но не входят во второй набор
        /// </summary>
        public static ICollection<T> DifferenceSetItemsCollection<T>(this IConnectionMultiplexer redis, ICollection<string> keys) => SerializeUtils.DeserializeCollection<T>(redis.DifferenceSetItemsCollection(keys));

        /// <summary>
        /// Возвращает коллекцию элементов, которые входят в первый набор, но не входят во второй набор
        /// </summary>
        static public async Task<ICollection<T>> DifferenceSetItemsCollectionAsync<T>(this IConnectionMultiplexer redis, ICollection<string> keys) => SerializeUtils.DeserializeCollection<T>(await redis.DifferenceSetItemsCollectionAsync(keys));

        /// <summary>
        /// Возвращает коллекцию элементов, которые входят в первый набор, но не входят во второй набор
        /// </summary>
        static public ICollection<string> DifferenceSetItemsCollection(this IConnectionMultiplexer redis, ICollection<string> keys)
        {
            ConnectionLimitUtils.Check();
            // With several keys, the first key handed to SetCombine is the base and every later
            // set is subtracted from it. For [k1, k2, k3] the result is k1 minus (k2 ∪ k3), so the
            // order GetRedisKeys produces from the collection decides which set is the base.
            return redis.GetDatabase().SetCombine(SetOperation.Difference, keys.GetRedisKeys()).GetValues();
        }

        /// <summary>
        /// Возвращает коллекцию элементов, которые входят в первый набор, но не входят во второй набор
        /// </summary>
        static public async Task<ICollection<string>> DifferenceSetItemsCollectionAsync(this IConnectionMultiplexer redis, ICollection<string> keys)
        {
            ConnectionLimitUtils.Check();
            // The same key-order rule applies here: only the first key contributes members, and
            // the remaining keys only remove them.
            return (await redis.GetDatabase().SetCombineAsync(SetOperation.Difference, keys.GetRedisKeys())).GetValues();
        }
        #endregion

        #region DifferenceAndStoreSetItems
        /// <summary>
        /// Возвращает мощность множества элементов, которые входят в первый набор, но не входят во второй набор. Если st1key не является множеством, выбрасывается исключение
        /// </summary>
        public static long DifferenceAndStoreSetItems(this IConnectionMultiplexer redis, string firstKey, string secondKey, string resultKey)
        {
            ConnectionLimitUtils.Check();
            // SDIFFSTORE writes the difference into resultKey, replacing anything stored there,
            // and returns its size. StackExchange takes the destination before the sources, while
            // this method takes it last. With first {a, b, c} and second {b}, resultKey becomes
            // {a, c} and 2 is returned. If the difference is empty, resultKey ends up absent.
            return redis.GetDatabase().SetCombineAndStore(SetOperation.Difference, resultKey, firstKey, secondKey);
        }

        /// <summary>
        /// Возвращает мощность множества элементов, которые входят в первый набор, но не входят во второй набор. Если st1key не является множеством, выбрасывается исключение
        /// </summary>
        static public async Task<long> DifferenceAndStoreSetItemsAsync(this IConnectionMultiplexer redis, string firstKey, string secondKey, string resultKey)
        {
            ConnectionLimitUtils.Check();
            // resultKey may equal firstKey; the server then overwrites that set in place with the
            // difference.
            return await redis.GetDatabase().SetCombineAndStoreAsync(SetOperation.Difference, resultKey, firstKey, secondKey);
        }

        /// <summary>
        /// Возвращает мощность множества элементов, которые входят в первый набор, но не входят во второй набор. Если st1key не является множеством, выбрасывается исключение
        /// </summary>
        public static long DifferenceAndStoreSetItems(this IConnectionMultiplexer redis, ICollection<string> keys, string resultKey)
        {
            ConnectionLimitUtils.Check();
            // The first key of the collection is the base that the others are subtracted from; the
            // stored result replaces resultKey entirely.
            return redis.GetDatabase().SetCombineAndStore(SetOperation.Difference, resultKey, keys.GetRedisKeys());
        }

        /// <summary>
        /// Возвращает мощность множества элементов, которые входят в первый набор, но не входят во второй набор. Если st1key не является множеством, выбрасывается исключение
        /// </summary>
        static public async Task<long> DifferenceAndStoreSetItemsAsync(this IConnectionMultiplexer redis, ICollection<string> keys, string resultKey)
        {
            ConnectionLimitUtils.Check();
            // The size of the stored set is returned, not its members; read resultKey afterwards
            // to get them.
            return await redis.GetDatabase().SetCombineAndStoreAsync(SetOperation.Difference, resultKey, keys.GetRedisKeys());
        }
        #endregion

        #region IntersectionSetItems
        /// <summary>
        /// Возвращает коллекцию общих элементов для переданных множеств, если множество не существует, то оно рассматривается как пустое множество
        /// </summary>
        public static ICollection<T> IntersectionSetItems<T>(this IConnectionMultiplexer redis, string firstKey, string secondKey) => SerializeUtils.DeserializeCollection<T>(redis.IntersectionSetItems(firstKey, secondKey));

        /// <summary>
        /// Возвращает коллекцию общих элементов для переданных множеств, если множество не существует, то оно рассматривается как пустое множество
        /// </summary>
        static public async Task<ICollection<T>> IntersectionSetItemsAsync<T>(this IConnectionMultiplexer redis, string firstKey, string secondKey) => SerializeUtils.DeserializeCollection<T>(await redis.IntersectionSetItemsAsync(firstKey, secondKey));

        /// <summary>
        /// Возвращает коллекцию общих элементов для переданных множеств, если множество не существует, то оно рассматривается как пустое множество
        /// </summary>
        static public ICollection<string> IntersectionSetItems(this IConnectionMultiplexer redis, string firstKey, string secondKey)
        {
            ConnectionLimitUtils.Check();
            // SINTER keeps members present in both sets: {a, b, c} and {b, c, d} give {b, c}.
            // Because a missing key is an empty set, a misspelled key name yields an empty result
            // rather than an error.
            return redis.GetDatabase().SetCombine(SetOperation.Intersect, firstKey, secondKey).GetValues();
        }

        /// <summary>
        /// Возвращает коллекцию общих элементов для переданных множеств, если множество не существует, то оно рассматривается как пустое множество
        /// </summary>
        static public async Task<ICollection<string>> IntersectionSetItemsAsync(this IConnectionMultiplexer redis, string firstKey, string secondKey)
        {
            ConnectionLimitUtils.Check();
            // The reply array is converted only after the await completes; the members come back
            // in no defined order.
            return (await redis.GetDatabase().SetCombineAsync(SetOperation.Intersect, firstKey, secondKey)).GetValues();
        }

        /// <summary>
        /// Возвращает коллекцию общих элементов для переданных множеств, если множество не существует, то оно рассматривается как пустое множество
        /// </summary>
        public static ICollection<T> IntersectionSetItemsCollection<T>(this IConnectionMultiplexer redis, ICollection<string> keys) => SerializeUtils.DeserializeCollection<T>(redis.IntersectionSetItemsCollection(keys));

        /// <summary>
        /// Возвращает коллекцию общих элементов для переданных множеств, если множество не существует, то оно рассматривается как пустое множество
        /// </summary>
        static public async Task<ICollection<T>> IntersectionSetItemsCollectionAsync<T>(this IConnectionMultiplexer redis, ICollection<string> keys) => SerializeUtils.DeserializeCollection<T>(await redis.IntersectionSetItemsCollectionAsync(keys));

        /// <summary>
        /// Возвращает коллекцию общих элементов для переданных множеств, если множество не существует, то оно рассматривается как пустое множество
        /// </summary>
        static public ICollection<string> IntersectionSetItemsCollection(this IConnectionMultiplexer redis, ICollection<string> keys)
        {
            ConnectionLimitUtils.Check();
            // Every key narrows the result, so one missing or empty set among many makes the whole
            // intersection empty. Unlike the difference methods, the order of keys does not
            // matter.
            return redis.GetDatabase().SetCombine(SetOperation.Intersect, keys.GetRedisKeys()).GetValues();
        }

        /// <summary>
        /// Возвращает коллекцию общих элементов для переданных множеств, если множество не существует, то оно рассматривается как пустое множество
        /// </summary>
        static public async Task<ICollection<string>> IntersectionSetItemsCollectionAsync(this IConnectionMultiplexer redis, ICollection<string> keys)
        {
            ConnectionLimitUtils.Check();
            // The set of members returned is the same for any order of keys in the collection.
            return (await redis.GetDatabase().SetCombineAsync(SetOperation.Intersect, keys.GetRedisKeys())).GetValues();
        }
        #endregion

        #region IntersectionAndStoreSetItems
        /// <summary>
        /// Возвращает мощность множества, т.е. количество общих элементов для переданных множеств, если множество не существует, то оно рассматривается как пустое множество
        /// </summary>
        public static long IntersectionAndStoreSetItems(this IConnectionMultiplexer redis, string firstKey, string secondKey, string resultKey)
        {
            ConnectionLimitUtils.Check();
            // SINTERSTORE replaces resultKey with the intersection and returns its size. For {a,
            // b} and {b, c} it stores {b} and returns 1. An empty intersection leaves resultKey
            // absent.
            return redis.GetDatabase().SetCombineAndStore(SetOperation.Intersect, resultKey, firstKey, secondKey);
        }

        /// <summary>
        /// Возвращает мощность множества, т.е. количество общих элементов для переданных множеств, если множество не существует, то оно рассматривается как пустое множество
        /// </summary>
        static public async Task<long> IntersectionAndStoreSetItemsAsync(this IConnectionMultiplexer redis, string firstKey, string secondKey, string resultKey)
        {
            ConnectionLimitUtils.Check();
            // resultKey may be one of the source keys, which is then narrowed in place to the
            // common members.
            return await redis.GetDatabase().SetCombineAndStoreAsync(SetOperation.Intersect, resultKey, firstKey, secondKey);
        }

        /// <summary>
        /// Возвращает мощность множества, т.е. количество общих элементов для переданных множеств, если множество не существует, то оно рассматривается как пустое множество
        /// </summary>
        public static long IntersectionAndStoreSetItems(this IConnectionMultiplexer redis, ICollection<string> keys, string resultKey)
        {
            ConnectionLimitUtils.Check();
            // One missing source key makes the stored result empty, which removes resultKey and
            // returns 0.
            return redis.GetDatabase().SetCombineAndStore(SetOperation.Intersect, resultKey, keys.GetRedisKeys());
        }

        /// <summary>
        /// Возвращает мощность множества, т.е. количество общих элементов для переданных множеств, если множество не существует, то оно рассматривается как пустое множество
        /// </summary>
        static public async Task<long> IntersectionAndStoreSetItemsAsync(this IConnectionMultiplexer redis, ICollection<string> keys, string resultKey)
        {
            ConnectionLimitUtils.Check();
            // The same storing rules as the synchronous form: resultKey is replaced, never merged
            // with its old contents.
            return await redis.GetDatabase().SetCombineAndStoreAsync(SetOperation.Intersect, resultKey, keys.GetRedisKeys());
        }
        #endregion

        #region ContainsSetItem / SIsMember
        /// <summary>
        /// Проверяет, является ли элемент членом множества
        /// </summary>
        static public bool ContainsSetItem<T>(this IConnectionMultiplexer redis, string key, T value) => redis.ContainsSetItem(key, SerializeUtils.SerializeObject(value));

        /// <summary>
        /// Проверяет, является ли элемент членом множества
        /// </summary>
        static public async Task<bool> ContainsSetItemAsync<T>(this IConnectionMultiplexer redis, string key, T value) => await redis.ContainsSetItemAsync(key, SerializeUtils.SerializeObject(value));

        /// <summary>
        /// Проверяет, является ли элемент членом множества
        /// </summary>
        public static bool ContainsSetItem(this IConnectionMultiplexer redis, string key, string value)
        {
            ConnectionLimitUtils.Check();
            // SISMEMBER matches the exact stored text. The string overload finds only values
            // stored as that same string, and the generic overload finds only values whose
            // serialization matches byte for byte. A missing key gives false.
            return redis.GetDatabase().SetContains(key, value);
        }

        /// <summary>
        /// Проверяет, является ли элемент членом множества
        /// </summary>
        static public async Task<bool> ContainsSetItemAsync(this IConnectionMultiplexer redis, string key, string value)
        {
            ConnectionLimitUtils.Check();
            // The result is the same true/false answer as the synchronous check; the set is not
            // modified.
            return await redis.GetDatabase().SetContainsAsync(key, value); ;
        }
        #endregion

        #region GetAllSetItems
        /// <summary>
        /// Возвращает коллекцию элементов, содержащихся в множестве
        /// </summary>
        public static ICollection<T> GetAllSetItems<T>(this IConnectionMultiplexer redis, string key) => SerializeUtils.DeserializeCollection<T>(redis.GetAllSetItems(key));

        /// <summary>
        /// Возвращает коллекцию элементов, содержащихся в множестве
        /// </summary>
        static public async Task<ICollection<T>> GetAllSetItemsAsync<T>(this IConnectionMultiplexer redis, string key) => SerializeUtils.DeserializeCollection<T>(await redis.GetAllSetItemsAsync(key));

        /// <summary>
        /// Возвращает коллекцию элементов, содержащихся в множестве
        /// </summary>
        public static ICollection<string> GetAllSetItems(this IConnectionMultiplexer redis, string key)
        {
            ConnectionLimitUtils.Check();
            // SMEMBERS returns the whole set in one reply with no defined order, and the server
            // replies with an empty array for a missing key. SelectSetItems pages through the
            // members instead.
            return redis.GetDatabase().SetMembers(key).GetValues();
        }

        /// <summary>
        /// Возвращает коллекцию элементов, содержащихся в множестве
        /// </summary>
        static public async Task<ICollection<string>> GetAllSetItemsAsync(this IConnectionMultiplexer redis, string key)
        {
            ConnectionLimitUtils.Check();
            // The whole membership arrives in one reply before GetValues converts it, so the full
            // set is held in memory at once.
            return (await redis.GetDatabase().SetMembersAsync(key)).GetValues();
        }
        #endregion

        #region MoveSetItem
        /// <summary>
        /// Перемещает элемент из одного множества в другое, если исходное множество не содержит элемент, то возвращается false
        /// </summary>
        static public bool MoveSetItem<T>(this IConnectionMultiplexer redis, string sourceKey, string destinationKey, T value) => redis.MoveSetItem(sourceKey, destinationKey, SerializeUtils.SerializeObject(value));

        /// <summary>
        /// Перемещает элемент из одного множества в другое, если исходное множество не содержит элемент, то возвращается false
        /// </summary>
        static public async Task<bool> MoveSetItemAsync<T>(this IConnectionMultiplexer redis, string sourceKey, string destinationKey, T value) => await redis.MoveSetItemAsync(sourceKey, destinationKey, SerializeUtils.SerializeObject(value));

        /// <summary>
        /// Перемещает элемент из одного множества в другое, если исходное множество не содержит элемент, то возвращается false
        /// </summary>
        public static bool MoveSetItem(this IConnectionMultiplexer redis, string sourceKey, string destinationKey, string value)
        {
            ConnectionLimitUtils.Check();
            // SMOVE is atomic on the server: the member leaves sourceKey and joins destinationKey
            // in one step, so no other client sees it in both sets or in neither. If the member is
            // already in destinationKey, it is only removed from sourceKey, and true is still
            // returned.
            return redis.GetDatabase().SetMove(sourceKey, destinationKey, value);
        }

        /// <summary>
        /// Перемещает элемент из одного множества в другое, если исходное множество не содержит элемент, то возвращается false
        /// </summary>
        static public async Task<bool> MoveSetItemAsync(this IConnectionMultiplexer redis, string sourceKey, string destinationKey, string value)
        {
            ConnectionLimitUtils.Check();
            // The task completes with false when sourceKey lacks the member; in that case neither
            // set is changed.
            return await redis.GetDatabase().SetMoveAsync(sourceKey, destinationKey, value);
        }
        #endregion

        #region PopSetItem
        /// <summary>
        /// Удаляет и возвращает случайный элемент из множества
        /// </summary>
        public static T PopSetItem<T>(this IConnectionMultiplexer redis, string key) => SerializeUtils.DeserializeObject<T>(redis.PopSetItem(key));

        /// <summary>
        /// Удаляет и возвращает случайный элемент из множества
        /// </summary>
        public static async Task<T> PopSetItemAsync<T>(this IConnectionMultiplexer redis, string key) => SerializeUtils.DeserializeObject<T>(await redis.PopSetItemAsync(key));

        /// <summary>
        /// Удаляет и возвращает случайный элемент из множества
        /// </summary>
        static public string PopSetItem(this IConnectionMultiplexer redis, string key)
        {
            ConnectionLimitUtils.Check();
            // SPOP removes the chosen member in the same step that returns it, so two concurrent
            // callers never receive the same member. On a missing or empty set the reply is a null
            // RedisValue, which converts to a null string; the generic overload then hands that
            // null to DeserializeObject.
            return redis.GetDatabase().SetPop(key);
        }

        /// <summary>
        /// Удаляет и возвращает случайный элемент из множества
        /// </summary>
        static public async Task<string> PopSetItemAsync(this IConnectionMultiplexer redis, string key)
        {
            ConnectionLimitUtils.Check();
            // The same atomic remove-and-return as the synchronous form; popping the last member
            // deletes the key.
            return await redis.GetDatabase().SetPopAsync(key);
        }
        #endregion

        #region GetRandomSetItem(s)
        /// <summary>
        /// Возвращает случайный элемент из множества
        /// </summary>
        public static T GetRandomSetItem<T>(this IConnectionMultiplexer redis, string key) => SerializeUtils.DeserializeObject<T>(redis.GetRandomSetItem(key));

        /// <summary>
        /// Возвращает случайный элемент из множества
        /// </summary>
        public static async Task<T> GetRandomSetItemAsync<T>(this IConnectionMultiplexer redis, string key) => SerializeUtils.DeserializeObject<T>(await redis.GetRandomSetItemAsync(key));

        /// <summary>
        /// Возвращает случайный элемент из множества
        /// </summary>
        static public string GetRandomSetItem(this IConnectionMultiplexer redis, string key)
        {
            ConnectionLimitUtils.Check();
            // SRANDMEMBER leaves the set unchanged, so repeated calls can return the same member.
            // A missing key gives a null string, as in PopSetItem.
            return redis.GetDatabase().SetRandomMember(key);
        }

        /// <summary>
        /// ВОзвращает случайный элемент из множества
        /// </summary>
        static public async Task<string> GetRandomSetItemAsync(this IConnectionMultiplexer redis, string key)
        {
            ConnectionLimitUtils.Check();
            // Nothing is removed, unlike PopSetItemAsync; the set is read only.
            return await redis.GetDatabase().SetRandomMemberAsync(key);
        }

        /// <summary>
        /// Возвращает случайный элемент(ы) из множества
        /// </summary>
        public static ICollection<T> GetRandomSetItems<T>(this IConnectionMultiplexer redis, string key, int count, bool distinct) => SerializeUtils.DeserializeCollection<T>(redis.GetRandomSetItems(key, count, distinct));

        /// <summary>
        /// Возвращает случайный элемент(ы) из множества
        /// </summary>
        public static async Task<ICollection<T>> GetRandomSetItemsAsync<T>(this IConnectionMultiplexer redis, string key, int count, bool distinct) => SerializeUtils.DeserializeCollection<T>(await redis.GetRandomSetItemsAsync(key, count, distinct));


        /// <summary>
        /// Возвращает случайный элемент(ы) из множества
        /// </summary>
        static public ICollection<string> GetRandomSetItems(this IConnectionMultiplexer redis, string key, int count, bool distinct)
        {
            ConnectionLimitUtils.Check();
            // SRANDMEMBER reads the sign of its count. A positive count returns up to that many
            // different members, capped at the set size, while a negative count returns exactly
            // that many picks with repeats allowed. distinct keeps count as it is or negates it.
            // For count 3 on a set {a, b}, distinct true returns both members, and distinct false
            // returns three picks such as [a, a, b].
            return redis.GetDatabase().SetRandomMembers(key, (distinct ? count : (-1 * count))).GetValues();
        }

        /// <summary>
        /// ВОзвращает случайный элемент(ы) из множества
        /// </summary>
        static public async Task<ICollection<string>> GetRandomSetItemsAsync(this IConnectionMultiplexer redis, string key, int count, bool distinct)
        {
            ConnectionLimitUtils.Check();
            // The same sign rule as the synchronous form: with distinct false, -count is sent, so
            // the reply length equals count even when the set is smaller.
            return (await redis.GetDatabase().SetRandomMembersAsync(key, (distinct ? count : (-1 * count)))).GetValues();
        }

        #endregion

        #region RemoteSetItem
        /// <summary>
        /// Удаляет элемент из множества
        /// </summary>
        static public bool RemoteSetItem<T>(this IConnectionMultiplexer redis, string key, T value) => redis.RemoteSetItem(key, SerializeUtils.SerializeObject(value));

        /// <summary>
        /// Удаляет элемент из множества
        /// </summary>
        static public async Task<bool> RemoteSetItemAsync<T>(this IConnectionMultiplexer redis, string key, T value) => await redis.RemoteSetItemAsync(key, SerializeUtils.SerializeObject(value));

        /// <summary>
        /// Удаляет элемент из множества
        /// </summary>
        public static bool RemoteSetItem(this IConnectionMultiplexer redis, string key, string value)
        {
            ConnectionLimitUtils.Check();
            // SREM returns false when the member was absent or the key was missing. Removing the
            // last member deletes the key.
            return redis.GetDatabase().SetRemove(key, value);
        }

        /// <summary>
        /// Удаляет элемент из множества
        /// </summary>
        static public async Task<bool> RemoteSetItemAsync(this IConnectionMultiplexer redis, string key, string value)
        {
            ConnectionLimitUtils.Check();
            // The value must match the stored text exactly to be removed, just as in
            // ContainsSetItemAsync.
            return await redis.GetDatabase().SetRemoveAsync(key, value);
        }
        #endregion

        #region RemoteSetItemCollection
        /// <summary>
        /// Удаляет элемент(ы) из множества
        /// </summary>
        static public long RemoteSetItemCollection<T>(this IConnectionMultiplexer redis, string key, ICollection<T> value) => redis.RemoteSetItemCollection(key, SerializeUtils.SerializeCollection(value));

        /// <summary>
        /// Удаляет элемент из множества
        /// </summary>
        static public async Task<long> RemoteSetItemCollectionAsync<T>(this IConnectionMultiplexer redis, string key, ICollection<T> value) => await redis.RemoteSetItemCollectionAsync(key, SerializeUtils.SerializeCollection(value));

        /// <summary>
        /// Удаляет элемент(ы) из множества
        /// </summary>
        public static long RemoteSetItemCollection(this IConnectionMultiplexer redis, string key, ICollection<string> value)
        {
            ConnectionLimitUtils.Check();
            // The count covers only members that were actually present. Removing [a, x, a] from
            // {a, b} returns 1 and leaves {b}.
            return redis.GetDatabase().SetRemove(key, value.GetRedisValues());
        }

        /// <summary>
        /// Удаляет элемент(ы) из множества
        /// </summary>
        static public async Task<long> RemoteSetItemCollectionAsync(this IConnectionMultiplexer redis, string key, ICollection<string> value)
        {
            ConnectionLimitUtils.Check();
            // All values go in one SREM command, so the count reflects the whole batch at once.
            return await redis.GetDatabase().SetRemoveAsync(key, value.GetRedisValues());
        }
        #endregion

        #region SelectSetItems
        /// <summary>
        /// Возвращает все элементы множества
        /// </summary>
        static public ICollection<string> SelectSetItems(this IConnectionMultiplexer redis, string key, IContinuatorToken token, string pattern = "")
        {
            ConnectionLimitUtils.Check();
            // SetScan receives the pattern, the token's PageSize as the page size, its Cursor as
            // the starting cursor and its PageOffset as the number of items to skip. It returns a
            // lazy sequence that sends SSCAN commands only while it is being enumerated.
            IEnumerable<RedisValue> result = redis.GetDatabase().SetScan(key, pattern, token.PageSize, token.Cursor, token.PageOffset);
            // TakeScanPage forces the enumeration, so the SSCAN round trips happen here; it takes
            // the members of one server page and moves the token on. A small set comes back whole
            // in one page. SSCAN may return a member more than once while the set changes during
            // iteration, so the collection can contain repeats.
            return result.TakeScanPage(token).GetValues();
        }

        /// <summary>
        /// Возвращает все элементы множества
        /// </summary>
        public static ICollection<T> SelectSetItems<T>(this IConnectionMultiplexer redis, string key, IContinuatorToken token, string pattern = "") => SerializeUtils.DeserializeCollection<T>(redis.SelectSetItems(key, token, pattern));
        #endregion

        #region UnionSetItems
        /// <summary>
        /// Возвращает объединение двух множеств
        /// </summary>
        public static ICollection<T> UnionSetItems<T>(this IConnectionMultiplexer redis, string firstKey, string secondKey) => SerializeUtils.DeserializeCollection<T>(redis.UnionSetItems(firstKey, secondKey));

        /// <summary>
        /// Возвращает объединение двух множеств
        /// </summary>
        static public async Task<ICollection<T>> UnionSetItemsAsync<T>(this IConnectionMultiplexer redis, string firstKey, string secondKey) => SerializeUtils.DeserializeCollection<T>(await redis.UnionSetItemsAsync(firstKey, secondKey));

        /// <summary>
        /// Возвращает объединение двух множеств
        /// </summary>
        static public ICollection<string> UnionSetItems(this IConnectionMultiplexer redis, string firstKey, string secondKey)
        {
            ConnectionLimitUtils.Check();
            // SUNION merges both sets and drops duplicates: {a, b} and {b, c} give {a, b, c}. A
            // missing key adds nothing.
            return redis.GetDatabase().SetCombine(SetOperation.Union, firstKey, secondKey).GetValues();
        }

        /// <summary>
        /// Возвращает объединение двух множеств
        /// </summary>
        static public async Task<ICollection<string>> UnionSetItemsAsync(this IConnectionMultiplexer redis, string firstKey, string secondKey)
        {
            ConnectionLimitUtils.Check();
            // The merged members are converted after the await, in no defined order.
            return (await redis.GetDatabase().SetCombineAsync(SetOperation.Union, firstKey, secondKey)).GetValues();
        }

        /// <summary>
        /// Возвращает объединение множеств
        /// </summary>
        public static ICollection<T> UnionSetItemCollection<T>(this IConnectionMultiplexer redis, ICollection<string> keys) => SerializeUtils.DeserializeCollection<T>(redis.UnionSetItemCollection(keys));

        /// <summary>
        /// Возвращает объединение множеств
        /// </summary>
        static public async Task<ICollection<T>> UnionSetItemCollectionAsync<T>(this IConnectionMultiplexer redis, ICollection<string> keys) => SerializeUtils.DeserializeCollection<T>(await redis.UnionSetItemCollectionAsync(keys));

        /// <summary>
        /// Возвращает объединение множеств
        /// </summary>
        static public ICollection<string> UnionSetItemCollection(this IConnectionMultiplexer redis, ICollection<string> keys)
        {
            ConnectionLimitUtils.Check();
            // Any number of keys can be merged, and their order does not affect the result; a
            // missing key contributes nothing.
            return redis.GetDatabase().SetCombine(SetOperation.Union, keys.GetRedisKeys()).GetValues();
        }

        /// <summary>
        /// Возвращает объединение множеств
        /// </summary>
        static public async Task<ICollection<string>> UnionSetItemCollectionAsync(this IConnectionMultiplexer redis, ICollection<string> keys)
        {
            ConnectionLimitUtils.Check();
            // With a single key in the collection, the reply is simply that set's members.
            return (await redis.GetDatabase().SetCombineAsync(SetOperation.Union, keys.GetRedisKeys())).GetValues();
        }
        #endregion

        #region UnionAndStoreSetItems
        /// <summary>
        /// Возвращает количество элементов объединения двух множеств
        /// </summary>
        public static long UnionAndStoreSetItems(this IConnectionMultiplexer redis, string firstKey, string secondKey, string resultKey)
        {
            ConnectionLimitUtils.Check();
            // SUNIONSTORE replaces resultKey with the union and returns its size. For {a, b} and
            // {b, c} it stores three members and returns 3. resultKey may be one of the source
            // keys, which then grows in place.
            return redis.GetDatabase().SetCombineAndStore(SetOperation.Union, resultKey, firstKey, secondKey);
        }

        /// <summary>
        /// Возвращает количество элементов объединения двух множеств
        /// </summary>
        static public async Task<long> UnionAndStoreSetItemsAsync(this IConnectionMultiplexer redis, string firstKey, string secondKey, string resultKey)
        {
            ConnectionLimitUtils.Check();
            // Any former contents of resultKey that are not in the sources are lost, because the
            // stored union replaces the key rather than adding to it.
            return await redis.GetDatabase().SetCombineAndStoreAsync(SetOperation.Union, resultKey, firstKey, secondKey);
        }

        /// <summary>
        /// Возвращает количество элементов объединения двух множеств
        /// </summary>
        public static long UnionAndStoreSetItems(this IConnectionMultiplexer redis, ICollection<string> keys, string resultKey)
        {
            ConnectionLimitUtils.Check();
            // The stored size counts each distinct member once, however many of the listed sets
            // contain it.
            return redis.GetDatabase().SetCombineAndStore(SetOperation.Union, resultKey, keys.GetRedisKeys());
        }

        /// <summary>
        /// Возвращает количество элементов объединения двух множеств
        /// </summary>
        static public async Task<long> UnionAndStoreSetItemsAsync(this IConnectionMultiplexer redis, ICollection<string> keys, string resultKey)
        {
            ConnectionLimitUtils.Check();
            // If every listed key is missing, the union is empty, resultKey ends up absent and 0
            // is returned.
            return await redis.GetDatabase().SetCombineAndStoreAsync(SetOperation.Union, resultKey, keys.GetRedisKeys());
        }
        #endregion
    }
}
