/*
 * Each list operation here is an extension method on IConnectionMultiplexer, and each comes in
 * four overloads: generic or string, blocking or task-based. The generic overloads only convert
 * between T and text, using the SerializeObject, SerializeCollection and DeserializeObject
 * extensions, and then hand off to the string overload of the same name. C# overload resolution
 * prefers the non-generic method when both fit a string argument, and that is what stops those
 * hand-offs from calling themselves. Only the string overloads reach Redis: each calls
 * ConnectionLimitUtils.Check, then GetDatabase on the multiplexer, then exactly one list command.
 * No state is kept between calls, so every method works on whatever list currently lives at the
 * key it is given.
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
    /// A plain string argument binds to the non-generic overload, so
    /// connection.RightPushListItem(key, "abc") stores the text as given, while
    /// RightPushListItem&lt;string&gt;(key, "abc") sends it through SerializeObject first. On any
    /// one list, use the same form for writes, reads, pivots and removals. Otherwise the text read
    /// back or matched went through a different conversion from the one applied when it was stored.
    /// </summary>
    public static class ListsOperations
    {
        #region GetListItemByIndex

        /// <summary>
        /// Gets a single list item by an zero based index.
        /// </summary>
        /// <typeparam name="T">The type of the object to get from the list.</typeparam>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <param name="index">The list item zero based index.</param>
        /// <returns>The object if exists, else null.</returns>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static T GetListItemByIndex<T>(this IConnectionMultiplexer redis, string key, int index)
        {
            // No type argument can be inferred from (key, index), so this call can only bind to
            // the string overload, which runs the check and the LINDEX read.
            string serializedObject = redis.GetListItemByIndex(key, index);
            // When the index is outside the list or the key does not exist, the read yields a null
            // string. That null is passed on unchanged, so DeserializeObject alone decides which T
            // comes back for a missing item.
            return serializedObject.DeserializeObject<T>();
        }

        /// <summary>
        /// Asynchronously gets a single list item by an zero based index.
        /// </summary>
        /// <typeparam name="T">The type of the object to get from the list.</typeparam>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <param name="index">The list item zero based index.</param>
        /// <returns>The object if exists, else null.</returns>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static async Task<T> GetListItemByIndexAsync<T>(this IConnectionMultiplexer redis, string key, int index)
        {
            // Awaiting the string overload means an exception from Check or a server error reaches
            // the caller through this method's own task.
            string serializedObject = await redis.GetListItemByIndexAsync(key, index);
            // Deserialization starts only after the read completes. A missing item arrives here as
            // a null string, just as in the blocking form.
            return serializedObject.DeserializeObject<T>();
        }

        /// <summary>
        /// Gets a single list item by an zero based index.
        /// </summary>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <param name="index">The list item zero based index.</param>
        /// <returns>The value if exists, else null.</returns>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static string GetListItemByIndex(this IConnectionMultiplexer redis, string key, int index)
        {
            // Check comes before GetDatabase, so if it throws, no command is sent. The generic
            // overloads never call it themselves and rely on this first step of the string
            // overloads.
            ConnectionLimitUtils.Check();
            // ListGetByIndex sends LINDEX: index 0 is the head, -1 the tail, -2 the item before
            // the tail. The RedisValue result converts implicitly to string, and RedisValue.Null
            // becomes null. Example: for [a, b, c], index 1 gives b, index -1 gives c, and index 3
            // or a missing key gives null.
            return redis.GetDatabase().ListGetByIndex(key, index);
        }

        /// <summary>
        /// Asynchronously gets a single list item by an zero based index.
        /// </summary>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <param name="index">The list item zero based index.</param>
        /// <returns>The value if exists, else null.</returns>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static async Task<string> GetListItemByIndexAsync(this IConnectionMultiplexer redis, string key, int index)
        {
            // This is an async method, so an exception from Check is not thrown at the call site.
            // It is stored in the returned task and surfaces when the caller awaits it.
            ConnectionLimitUtils.Check();
            // The awaited RedisValue is converted to string by the return statement, giving null
            // for an absent item as the blocking form does.
            return await redis.GetDatabase().ListGetByIndexAsync(key, index);
        }

        #endregion

        #region SetListItemByIndex

        /// <summary>
        /// Sets a single list item by an zero based index.
        /// </summary>
        /// <typeparam name="T">The type of the object to set the list item.</typeparam>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <param name="index">The list item zero based index.</param>
        /// <param name="value">The object value to set.</param>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static void SetListItemByIndex<T>(this IConnectionMultiplexer redis, string key, int index, T value)
        {
            // SerializeObject runs before the connection check, so a value that fails to serialize
            // ends the call before any Redis work is done.
            string serializedObject = value.SerializeObject();
            // The argument is now a string, so the non-generic overload is chosen over this
            // generic one and the call forwards instead of recursing.
            redis.SetListItemByIndex(key, index, serializedObject);
        }

        /// <summary>
        /// Asynchronously sets a single list item by an zero based index.
        /// </summary>
        /// <typeparam name="T">The type of the object to set the list item.</typeparam>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <param name="index">The list item zero based index.</param>
        /// <param name="value">The object value to set.</param>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static async Task SetListItemByIndexAsync<T>(this IConnectionMultiplexer redis, string key, int index, T value)
        {
            // Serialization runs synchronously before the first await. If it throws, the exception
            // is captured in the returned task like any other failure of this method.
            string serializedObject = value.SerializeObject();
            // Forwards the text to the string overload, which performs the check and the LSET.
            await redis.SetListItemByIndexAsync(key, index, serializedObject);
        }

        /// <summary>
        /// Sets a single list item by an zero based index.
        /// </summary>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <param name="index">The list item zero based index.</param>
        /// <param name="value">The value to set.</param>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static void SetListItemByIndex(this IConnectionMultiplexer redis, string key, int index, string value)
        {
            // Unlike the push methods, LSET never creates a list. Setting into a missing key, or
            // at an index outside the list, makes Redis reply with an error, which
            // StackExchange.Redis raises as an exception here.
            ConnectionLimitUtils.Check();
            // Negative indexes count from the tail here as well. For [a, b, c], index -1 with
            // value z gives [a, b, z], while index 3 fails with an out-of-range error. The reply
            // carries no value, so nothing is returned.
            redis.GetDatabase().ListSetByIndex(key, index, value);
        }

        /// <summary>
        /// Asynchronously sets a single list item by an zero based index.
        /// </summary>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <param name="index">The list item zero based index.</param>
        /// <param name="value">The value to set.</param>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static async Task SetListItemByIndexAsync(this IConnectionMultiplexer redis, string key, int index, string value)
        {
            // Check runs before the first await, so it executes on the calling thread before the
            // task is handed back.
            ConnectionLimitUtils.Check();
            // Awaiting the LSET task means an out-of-range index or a missing key faults this
            // method's task instead of completing it normally.
            await redis.GetDatabase().ListSetByIndexAsync(key, index, value);
        }

        #endregion

        #region InsertListItemAfter

        /// <summary>
        /// Inserts a list item after a pivot value.
        /// </summary>
        /// <typeparam name="T">The type of the object to insert.</typeparam>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <param name="pivotValue">The pivot value.</param>
        /// <param name="value">The value to Insert.</param>
        /// <returns>The length of the list after the insert operation, or -1 if the pivot value was not found.</returns>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static long InsertListItemAfter<T>(this IConnectionMultiplexer redis, string key, string pivotValue, T value)
        {
            // Only the new item is serialized. pivotValue is passed through as text, so it must
            // exactly equal the stored text of an existing item, such as a string read with the
            // string GetListItemByIndex, not an object to be converted.
            string serializedObject = value.SerializeObject();
            // The serialized text is a string, so this binds to the non-generic overload. The
            // length result comes back unchanged.
            return redis.InsertListItemAfter(key, pivotValue, serializedObject);
        }

        /// <summary>
        /// Asynchronously inserts a list item after a pivot value.
        /// </summary>
        /// <typeparam name="T">The type of the object to insert.</typeparam>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <param name="pivotValue">The pivot value.</param>
        /// <param name="value">The value to Insert.</param>
        /// <returns>The length of the list after the insert operation, or -1 if the pivot value was not found.</returns>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static async Task<long> InsertListItemAfterAsync<T>(this IConnectionMultiplexer redis, string key, string pivotValue, T value)
        {
            // The pivot is compared byte for byte with the stored items, and it is not converted
            // here. Any conversion from object to text for the pivot is left to the caller.
            string serializedObject = value.SerializeObject();
            // Yields the string form's result: the new list length, -1 when no item equals the
            // pivot, or 0 when the key does not exist.
            return await redis.InsertListItemAfterAsync(key, pivotValue, serializedObject);
        }

        /// <summary>
        /// Inserts a list item after a pivot value.
        /// </summary>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <param name="pivotValue">The pivot value.</param>
        /// <param name="value">The value to Insert.</param>
        /// <returns>The length of the list after the insert operation, or -1 if the pivot value was not found.</returns>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static long InsertListItemAfter(this IConnectionMultiplexer redis, string key, string pivotValue, string value)
        {
            // Check is the first step, so a throwing check leaves the list untouched and no pivot
            // search takes place.
            ConnectionLimitUtils.Check();
            // ListInsertAfter sends LINSERT AFTER, which scans from the head and uses only the
            // first item equal to the pivot. Example: on [a, b, a], inserting x after a gives [a,
            // x, b, a] and returns 4. A pivot of q returns -1 and a missing key returns 0, and
            // neither writes anything.
            return redis.GetDatabase().ListInsertAfter(key, pivotValue, value);
        }

        /// <summary>
        /// Asynchronously inserts a list item after a pivot value.
        /// </summary>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <param name="pivotValue">The pivot value.</param>
        /// <param name="value">The value to Insert.</param>
        /// <returns>The length of the list after the insert operation, or -1 if the pivot value was not found.</returns>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static async Task<long> InsertListItemAfterAsync(this IConnectionMultiplexer redis, string key, string pivotValue, string value)
        {
            // As in every async string overload here, Check runs synchronously before the await,
            // and a failure from it is carried in the returned task.
            ConnectionLimitUtils.Check();
            // The task completes with the same length, -1 or 0 results as the blocking form.
            // Callers that need to know whether the insert happened should test for a positive
            // value.
            return await redis.GetDatabase().ListInsertAfterAsync(key, pivotValue, value);
        }

        #endregion

        #region InsertListItemBefore

        /// <summary>
        /// Inserts a list item before a pivot value.
        /// </summary>
        /// <typeparam name="T">The type of the object to insert.</typeparam>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <param name="pivotValue">The pivot value.</param>
        /// <param name="value">The value to Insert.</param>
        /// <returns>The length of the list after the insert operation, or -1 if the pivot value was not found.</returns>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static long InsertListItemBefore<T>(this IConnectionMultiplexer redis, string key, string pivotValue, T value)
        {
            // As with the insert-after pair, the pivot stays exactly as given and only the new
            // item goes through SerializeObject.
            string serializedObject = value.SerializeObject();
            // Binds to the string InsertListItemBefore, because the serialized value is a string,
            // and returns its length result.
            return redis.InsertListItemBefore(key, pivotValue, serializedObject);
        }

        /// <summary>
        /// Asynchronously inserts a list item before a pivot value.
        /// </summary>
        /// <typeparam name="T">The type of the object to insert.</typeparam>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <param name="pivotValue">The pivot value.</param>
        /// <param name="value">The value to Insert.</param>
        /// <returns>The length of the list after the insert operation, or -1 if the pivot value was not found.</returns>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static async Task<long> InsertListItemBeforeAsync<T>(this IConnectionMultiplexer redis, string key, string pivotValue, T value)
        {
            // Serialization happens before anything is awaited, so conversion errors surface in
            // the returned task before any Redis call starts.
            string serializedObject = value.SerializeObject();
            // Returns the awaited length from the string form without change: positive on success,
            // -1 for no pivot match, 0 for a missing key.
            return await redis.InsertListItemBeforeAsync(key, pivotValue, serializedObject);
        }

        /// <summary>
        /// Inserts a list item before a pivot value.
        /// </summary>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <param name="pivotValue">The pivot value.</param>
        /// <param name="value">The value to Insert.</param>
        /// <returns>The length of the list after the insert operation, or -1 if the pivot value was not found.</returns>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static long InsertListItemBefore(this IConnectionMultiplexer redis, string key, string pivotValue, string value)
        {
            // The check runs first, so an insert is never attempted when it throws.
            ConnectionLimitUtils.Check();
            // LINSERT BEFORE places the item directly ahead of the first match found from the
            // head. Example: on [a, b, a], inserting x before a gives [x, a, b, a] and returns 4.
            // The result is -1 when no item matches and 0 when the key is absent.
            return redis.GetDatabase().ListInsertBefore(key, pivotValue, value);
        }

        /// <summary>
        /// Asynchronously inserts a list item before a pivot value.
        /// </summary>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <param name="pivotValue">The pivot value.</param>
        /// <param name="value">The value to Insert.</param>
        /// <returns>The length of the list after the insert operation, or -1 if the pivot value was not found.</returns>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static async Task<long> InsertListItemBeforeAsync(this IConnectionMultiplexer redis, string key, string pivotValue, string value)
        {
            // Check runs before the await, on the caller's thread.
            ConnectionLimitUtils.Check();
            // Awaited LINSERT BEFORE. Only a positive result means the item was written.
            return await redis.GetDatabase().ListInsertBeforeAsync(key, pivotValue, value);
        }

        #endregion

        #region LeftPushListItem

        /// <summary>
        /// Insert a list item at head of the list. If the key does not exist it is created as empty list.
        /// </summary>
        /// <typeparam name="T">The type of the object to Push.</typeparam>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <param name="value">The object to push.</param>
        /// <returns>The length of the list after the push operation.</returns>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static long LeftPushListItem<T>(this IConnectionMultiplexer redis, string key, T value)
        {
            // One object becomes exactly one list item. Passing a collection as T pushes it as a
            // single serialized value. Use LeftPushListItemCollection to push each element as its
            // own entry.
            string serializedObject = value.SerializeObject();
            // The string argument selects the non-generic overload, which runs the check and the
            // LPUSH.
            return redis.LeftPushListItem(key, serializedObject);
        }

        /// <summary>
        /// Asynchronously insert a list item at head of the list. If the key does not exist it is created as empty list.
        /// </summary>
        /// <typeparam name="T">The type of the object to Push.</typeparam>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <param name="value">The object to push.</param>
        /// <returns>The length of the list after the push operation.</returns>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static async Task<long> LeftPushListItemAsync<T>(this IConnectionMultiplexer redis, string key, T value)
        {
            // Serialization runs before the first await, so a conversion failure faults the
            // returned task without contacting Redis.
            string serializedObject = value.SerializeObject();
            // Completes with the list length reported after the push.
            return await redis.LeftPushListItemAsync(key, serializedObject);
        }

        /// <summary>
        /// Insert a list item at head of the list. If the key does not exist it is created as empty list.
        /// </summary>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <param name="value">The object to push.</param>
        /// <returns>The length of the list after the push operation.</returns>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static long LeftPushListItem(this IConnectionMultiplexer redis, string key, string value)
        {
            ConnectionLimitUtils.Check();
            // When.Always selects plain LPUSH, which creates the list when the key is missing.
            // When.Exists would select LPUSHX, which pushes only onto an existing list. Example:
            // pushing a onto a missing key returns 1, then pushing b returns 2, and the list reads
            // [b, a].
            return redis.GetDatabase().ListLeftPush(key, value, When.Always);
        }

        /// <summary>
        /// Asynchronously insert a list item at head of the list. If the key does not exist it is created as empty list.
        /// </summary>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <param name="value">The object to push.</param>
        /// <returns>The length of the list after the push operation.</returns>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static async Task<long> LeftPushListItemAsync(this IConnectionMultiplexer redis, string key, string value)
        {
            ConnectionLimitUtils.Check();
            // The same LPUSH with When.Always, so a missing key is created. The task completes
            // with the length after the push.
            return await redis.GetDatabase().ListLeftPushAsync(key, value, When.Always);
        }

        #endregion

        #region LeftPushListItemCollection

        /// <summary>
        /// Insert a collection of list items at head of list. If the key does not exist it is created as empty list.
        /// </summary>
        /// <typeparam name="T">The type of the values to insert.</typeparam>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <param name="values">The values to insert into the list.</param>
        /// <returns>The length of the list after the push operation.</returns>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static long LeftPushListItemCollection<T>(this IConnectionMultiplexer redis, string key, ICollection<T> values)
        {
            // SerializeCollection turns each element into text and returns a string array. A
            // string array implements ICollection<string>, so the call below binds to the
            // non-generic overload instead of this one.
            string[] serializedValues = values.SerializeCollection();
            // All elements travel in the one push made by the string overload, so the check runs
            // once per collection, not once per element.
            return redis.LeftPushListItemCollection(key, serializedValues);
        }

        /// <summary>
        /// Asynchronously insert a collection of list items at head of list. If the key does not exist it is created as empty list.
        /// </summary>
        /// <typeparam name="T">The type of the values to insert.</typeparam>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <param name="values">The values to insert into the list.</param>
        /// <returns>The length of the list after the push operation.</returns>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static async Task<long> LeftPushListItemCollectionAsync<T>(this IConnectionMultiplexer redis, string key, ICollection<T> values)
        {
            // The whole collection is serialized synchronously before anything is awaited.
            string[] serializedValues = values.SerializeCollection();
            // Completes with the length after all elements have been pushed.
            return await redis.LeftPushListItemCollectionAsync(key, serializedValues);
        }

        /// <summary>
        /// Insert a collection of list items at head of list. If the key does not exist it is created as empty list.
        /// </summary>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <param name="values">The values to insert into the list.</param>
        /// <returns>The length of the list after the push operation.</returns>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static long LeftPushListItemCollection(this IConnectionMultiplexer redis, string key, ICollection<string> values)
        {
            // One check covers the whole batch, because the push that follows is a single command.
            ConnectionLimitUtils.Check();
            // All values go in one LPUSH, which inserts them one after another at the head, so the
            // list ends up holding them in reverse order. Example: pushing [a, b, c] onto [z]
            // gives [c, b, a, z] and returns 4. RightPushListItemCollection keeps the collection's
            // order instead. Being a single command, the push is applied as a whole, without
            // another client's command in between.
            return redis.GetDatabase().ListLeftPush(key, 
                                                    values.GetRedisValues());
        }

        /// <summary>
        /// Asynchronously insert a collection of list items at head of list. If the key does not exist it is created as empty list.
        /// </summary>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <param name="values">The values to insert into the list.</param>
        /// <returns>The length of the list after the push operation.</returns>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static async Task<long> LeftPushListItemCollectionAsync(this IConnectionMultiplexer redis, string key, ICollection<string> values)
        {
            // Check runs before the await, so a failure there means nothing from the batch is
            // pushed.
            ConnectionLimitUtils.Check();
            // The same single LPUSH as the blocking form, so the reversal rule applies. The task
            // yields the final length.
            return await redis.GetDatabase().ListLeftPushAsync(key,
                                                               values.GetRedisValues());
        }

        #endregion

        #region RightPushListItem

        /// <summary>
        /// Insert a list item at tail of the list. If the key does not exist it is created as empty list.
        /// </summary>
        /// <typeparam name="T">The type of the object to Push.</typeparam>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <param name="value">The object to push.</param>
        /// <returns>The length of the list after the push operation.</returns>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static long RightPushListItem<T>(this IConnectionMultiplexer redis, string key, T value)
        {
            // One object becomes one item at the tail. A collection passed as T is stored as one
            // serialized value, not spread over several items.
            string serializedObject = value.SerializeObject();
            // A string argument binds to the non-generic overload, which does the check and the
            // RPUSH.
            return redis.RightPushListItem(key, serializedObject);
        }

        /// <summary>
        /// Asynchronously insert a list item at tail of the list. If the key does not exist it is created as empty list.
        /// </summary>
        /// <typeparam name="T">The type of the object to Push.</typeparam>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <param name="value">The object to push.</param>
        /// <returns>The length of the list after the push operation.</returns>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static async Task<long> RightPushListItemAsync<T>(this IConnectionMultiplexer redis, string key, T value)
        {
            // Serialization happens before the first await. Its failures fault the returned task.
            string serializedObject = value.SerializeObject();
            // Completes with the length reported by the string form.
            return await redis.RightPushListItemAsync(key, serializedObject);
        }

        /// <summary>
        /// Insert a list item at tail of the list. If the key does not exist it is created as empty list.
        /// </summary>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <param name="value">The value to push.</param>
        /// <returns>The length of the list after the push operation.</returns>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static long RightPushListItem(this IConnectionMultiplexer redis, string key, string value)
        {
            // Checked before any database access, like every direct Redis call in this class.
            ConnectionLimitUtils.Check();
            // RPUSH with When.Always appends at the tail and creates a missing list. Example:
            // pushing a and then b onto a missing key returns 1 and then 2, and the list reads [a,
            // b], the reverse of what two left pushes produce.
            return redis.GetDatabase().ListRightPush(key, value, When.Always);
        }

        /// <summary>
        /// Asynchronously insert a list item at tail of the list. If the key does not exist it is created as empty list.
        /// </summary>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <param name="value">The value to push.</param>
        /// <returns>The length of the list after the push operation.</returns>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static async Task<long> RightPushListItemAsync(this IConnectionMultiplexer redis, string key, string value)
        {
            ConnectionLimitUtils.Check();
            // An awaited RPUSH. It creates the list if needed and completes with the new length.
            return await redis.GetDatabase().ListRightPushAsync(key, value, When.Always);
        }

        #endregion

        #region RightPushListItemCollection

        /// <summary>
        /// Insert a collection of list items at tail of list. If the key does not exist it is created as empty list.
        /// </summary>
        /// <typeparam name="T">The type of the values to insert.</typeparam>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <param name="values">The values to insert into the list.</param>
        /// <returns>The length of the list after the push operation.</returns>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static long RightPushListItemCollection<T>(this IConnectionMultiplexer redis, string key, ICollection<T> values)
        {
            // Each element is serialized separately into a string array, which binds the call
            // below to the non-generic ICollection<string> overload.
            string[] serializedValues = values.SerializeCollection();
            // All elements are handed to the string overload together and go out in a single
            // RPUSH.
            return redis.RightPushListItemCollection(key, serializedValues);
        }

        /// <summary>
        /// Asynchronously insert a collection of list items at tail of list. If the key does not exist it is created as empty list.
        /// </summary>
        /// <typeparam name="T">The type of the values to insert.</typeparam>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <param name="values">The values to insert into the list.</param>
        /// <returns>The length of the list after the push operation.</returns>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static async Task<long> RightPushListItemCollectionAsync<T>(this IConnectionMultiplexer redis, string key, ICollection<T> values)
        {
            // The collection is fully serialized before the first await.
            string[] serializedValues = values.SerializeCollection();
            // Completes with the list length after the whole batch has been appended.
            return await redis.RightPushListItemCollectionAsync(key, serializedValues);
        }

        /// <summary>
        /// Insert a collection of list items at tail of list. If the key does not exist it is created as empty list.
        /// </summary>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <param name="values">The values to insert into the list.</param>
        /// <returns>The length of the list after the push operation.</returns>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static long RightPushListItemCollection(this IConnectionMultiplexer redis, string key, ICollection<string> values)
        {
            // A single check covers the whole batch.
            ConnectionLimitUtils.Check();
            // One RPUSH appends the values in the order they are given, so the order is preserved.
            // Example: pushing [a, b, c] onto [z] gives [z, a, b, c] and returns 4. The batch is
            // one command, so it lands as a single step.
            return redis.GetDatabase().ListRightPush(key,
                                                     values.GetRedisValues());
        }

        /// <summary>
        /// Asynchronously insert a collection of list items at tail of list. If the key does not exist it is created as empty list.
        /// </summary>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <param name="values">The values to insert into the list.</param>
        /// <returns>The length of the list after the push operation.</returns>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static async Task<long> RightPushListItemCollectionAsync(this IConnectionMultiplexer redis, string key, ICollection<string> values)
        {
            // Check runs synchronously before the await.
            ConnectionLimitUtils.Check();
            // The same single RPUSH as the blocking form. The task completes with the final
            // length.
            return await redis.GetDatabase().ListRightPushAsync(key,
                                                                values.GetRedisValues());
        }

        #endregion

        #region LeftPopListItem

        /// <summary>
        /// Pop a list item from head of list.
        /// </summary>
        /// <typeparam name="T">The type of the object to Pop.</typeparam>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <returns>The object value if exists, else null.</returns>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static T LeftPopListItem<T>(this IConnectionMultiplexer redis, string key)
        {
            // LPOP removes the item on the server before deserialization runs. If
            // DeserializeObject throws, the item has already left the list and is not put back.
            string serializedObject = redis.LeftPopListItem(key);
            // An empty or missing list yields a null string, which DeserializeObject receives as
            // its input.
            return serializedObject.DeserializeObject<T>();
        }

        /// <summary>
        /// Asynchronously pop a list item from head of list.
        /// </summary>
        /// <typeparam name="T">The type of the object to Pop.</typeparam>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <returns>The object value if exists, else null.</returns>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static async Task<T> LeftPopListItemAsync<T>(this IConnectionMultiplexer redis, string key)
        {
            // The pop has completed on the server by the time this await resumes, so the item is
            // gone whatever happens afterwards.
            string serializedObject = await redis.LeftPopListItemAsync(key);
            // A null string from an empty list is handed to DeserializeObject unchanged.
            return serializedObject.DeserializeObject<T>();
        }

        /// <summary>
        /// Pop a list item from head of list.
        /// </summary>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <returns>The value if exists, else null.</returns>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static string LeftPopListItem(this IConnectionMultiplexer redis, string key)
        {
            // Check runs before the pop, so a throwing check removes nothing.
            ConnectionLimitUtils.Check();
            // LPOP returns RedisValue.Null for an empty or missing list, and the string conversion
            // turns that into null. Popping the last item also deletes the key, since Redis does
            // not keep empty lists. Example: on [a, b], successive calls return a, then b, then
            // null.
            return redis.GetDatabase().ListLeftPop(key);
        }

        /// <summary>
        /// Asynchronously pop a list item from head of list.
        /// </summary>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <returns>The object value if exists, else null.</returns>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static async Task<string> LeftPopListItemAsync(this IConnectionMultiplexer redis, string key)
        {
            ConnectionLimitUtils.Check();
            // An awaited LPOP with the same null result for an empty list.
            return await redis.GetDatabase().ListLeftPopAsync(key);
        }

        #endregion

        #region RightPopListItem

        /// <summary>
        /// Pop a list item from tail of list.
        /// </summary>
        /// <typeparam name="T">The type of the object to Pop.</typeparam>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <returns>The object value if exists, else null.</returns>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static T RightPopListItem<T>(this IConnectionMultiplexer redis, string key)
        {
            // RPOP removes the tail item before it is deserialized, so a deserialization error
            // leaves the list one item shorter.
            string serializedObject = redis.RightPopListItem(key);
            // For an empty list, the null string from the read is what DeserializeObject gets.
            return serializedObject.DeserializeObject<T>();
        }

        /// <summary>
        /// Asynchronously pop a list item from tail of list.
        /// </summary>
        /// <typeparam name="T">The type of the object to Pop.</typeparam>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <returns>The object value if exists, else null.</returns>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static async Task<T> RightPopListItemAsync<T>(this IConnectionMultiplexer redis, string key)
        {
            // By the time the await resumes, the server has already removed the tail item.
            string serializedObject = await redis.RightPopListItemAsync(key);
            // Deserializes the popped text, or passes on null when nothing was popped.
            return serializedObject.DeserializeObject<T>();
        }

        /// <summary>
        /// Pop a list item from tail of list.
        /// </summary>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <returns>The value if exists, else null.</returns>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static string RightPopListItem(this IConnectionMultiplexer redis, string key)
        {
            // Check comes before the pop, as in all the other string overloads.
            ConnectionLimitUtils.Check();
            // RPOP takes from the tail: on [a, b] it returns b, then a, then null. Used with
            // RightPushListItem this gives last-in-first-out order, and used with LeftPushListItem
            // it gives first-in-first-out order.
            return redis.GetDatabase().ListRightPop(key);
        }

        /// <summary>
        /// Asynchronously pop a list item from tail of list.
        /// </summary>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <returns>The value if exists, else null.</returns>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static async Task<string> RightPopListItemAsync(this IConnectionMultiplexer redis, string key)
        {
            ConnectionLimitUtils.Check();
            // An awaited RPOP. It completes with null when the list is empty or the key is
            // missing.
            return await redis.GetDatabase().ListRightPopAsync(key);
        }

        #endregion

        #region CountListItems

        /// <summary>
        /// Returns the number of items in a list.
        /// </summary>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <returns>The list length, or 0 if key does not exist.</returns>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static long CountListItems(this IConnectionMultiplexer redis, string key)
        {
            // Check runs before the length query, even though that query changes nothing.
            ConnectionLimitUtils.Check();
            // LLEN returns 0 for a missing key, the same as for a list whose items have all been
            // popped, because Redis deletes empty lists. A key holding another data type makes the
            // server reply with an error, which is raised here.
            return redis.GetDatabase().ListLength(key);
        }

        /// <summary>
        /// Asynchronously returns the number of items in a list.
        /// </summary>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <returns>The list length, or 0 if key does not exist.</returns>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static async Task<long> CountListItemsAsync(this IConnectionMultiplexer redis, string key)
        {
            ConnectionLimitUtils.Check();
            // Completes with the length, or 0 when the key is absent.
            return await redis.GetDatabase().ListLengthAsync(key);
        }

        #endregion

        #region ListRightAndPopLeftPushListItem

        /// <summary>
        /// Atomically returns and removes the last item (tail) of the list stored at source, and pushes the item at the first item (head) of the list stored at destination.
        /// </summary>
        /// <typeparam name="T">The type of the object to wor with.</typeparam>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="sourceKey">The key that represents the list to apply the operation on.</param>
        /// <param name="destinationKey">The key that represents the destination list to move the sourceKey item into.</param>
        /// <returns>The object value if exists, else null.</returns>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static T ListRightAndPopLeftPushListItem<T>(this IConnectionMultiplexer redis, string sourceKey, string destinationKey)
        {
            // The move happens in Redis as one RPOPLPUSH, and only the moved text is deserialized
            // here. The item is already in the destination list whether or not that
            // deserialization succeeds.
            string serializedObject = redis.ListRightAndPopLeftPushListItem(sourceKey, destinationKey);
            // When the source is empty or missing, nothing moves and a null string is handed to
            // DeserializeObject.
            return serializedObject.DeserializeObject<T>();
        }

        /// <summary>
        /// Asynchronously atomically returns and removes the last item (tail) of the list stored at source, and pushes the item at the first item (head) of the list stored at destination.
        /// </summary>
        /// <typeparam name="T">The type of the object to wor with.</typeparam>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="sourceKey">The key that represents the list to apply the operation on.</param>
        /// <param name="destinationKey">The key that represents the destination list to move the sourceKey item into.</param>
        /// <returns>The object value if exists, else null.</returns>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static async Task<T> ListRightAndPopLeftPushListItemAsync<T>(this IConnectionMultiplexer redis, string sourceKey, string destinationKey)
        {
            // Once the await resumes, the item has already been moved on the server.
            string serializedObject = await redis.ListRightAndPopLeftPushListItemAsync(sourceKey, destinationKey);
            // Deserializes the moved text, or passes on null when the source had nothing to give.
            return serializedObject.DeserializeObject<T>();
        }

        /// <summary>
        /// Atomically returns and removes the last item (tail) of the list stored at source, and pushes the item at the first item (head) of the list stored at destination.
        /// </summary>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="sourceKey">The key that represents the list to apply the operation on.</param>
        /// <param name="destinationKey">The key that represents the destination list to move the sourceKey item into.</param>
        /// <returns>The value if exists, else null.</returns>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static string ListRightAndPopLeftPushListItem(this IConnectionMultiplexer redis, string sourceKey, string destinationKey)
        {
            // Check runs once for the combined pop and push.
            ConnectionLimitUtils.Check();
            // RPOPLPUSH takes the tail of sourceKey and puts it at the head of destinationKey in
            // one atomic step, so no other client sees the item in neither list. Example: source
            // [a, b, c] and destination [x] become [a, b] and [c, x], and c is returned. When
            // sourceKey equals destinationKey, the list rotates: [a, b, c] becomes [c, a, b].
            return redis.GetDatabase().ListRightPopLeftPush(sourceKey, destinationKey);
        }

        /// <summary>
        /// Asynchronously atomically returns and removes the last item (tail) of the list stored at source, and pushes the item at the first item (head) of the list stored at destination.
        /// </summary>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="sourceKey">The key that represents the list to apply the operation on.</param>
        /// <param name="destinationKey">The key that represents the destination list to move the sourceKey item into.</param>
        /// <returns>The value if exists, else null.</returns>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static async Task<string> ListRightAndPopLeftPushListItemAsync(this IConnectionMultiplexer redis, string sourceKey, string destinationKey)
        {
            ConnectionLimitUtils.Check();
            // The same atomic move, awaited. It completes with the moved text, or null when the
            // source was empty.
            return await redis.GetDatabase().ListRightPopLeftPushAsync(sourceKey, destinationKey);
        }

        #endregion

        #region ListItemTrim

        /// <summary>
        /// Trim an existing list so that it will contain only the specified range of elements specified.
        /// </summary>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <param name="start">The start zero based index.</param>
        /// <param name="stop">The stop zero based index.</param>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static void ListItemTrim(this IConnectionMultiplexer redis, string key, long start, long stop)
        {
            // Check runs before the trim, so a throwing check deletes nothing.
            ConnectionLimitUtils.Check();
            // LTRIM keeps the inclusive range from start to stop and deletes everything else.
            // Negative values count from the tail. Example: on [a, b, c, d, e], start 0 and stop 2
            // leaves [a, b, c], start -2 and stop -1 leaves [d, e], and start 3 with stop 1
            // empties the list, which removes the key. A left push followed by a trim with start 0
            // and stop n-1 caps the list at n items.
            redis.GetDatabase().ListTrim(key, start, stop);
        }

        /// <summary>
        /// Asynchronously trim an existing list so that it will contain only the specified range of elements specified.
        /// </summary>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <param name="start">The start zero based index.</param>
        /// <param name="stop">The stop zero based index.</param>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static async Task ListItemTrimAsync(this IConnectionMultiplexer redis, string key, long start, long stop)
        {
            ConnectionLimitUtils.Check();
            // An awaited LTRIM with the same inclusive, tail-relative range rules. The command
            // returns no value.
            await redis.GetDatabase().ListTrimAsync(key, start, stop);
        }

        #endregion

        #region GetListItemRange

        /// <summary>
        /// Returns the specified elements of the list stored at key of type T.
        /// </summary>
        /// <typeparam name="T">The type of the generic collection.</typeparam>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <param name="start">The start zero based index.</param>
        /// <param name="stop">The stop zero based index.</param>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static ICollection<T> GetListItemRange<T>(this IConnectionMultiplexer redis, string key, long start, long stop)
        {
            // The string overload has already copied the range into a list, so the read is
            // finished before any item is deserialized.
            ICollection<string> serializedCollection = redis.GetListItemRange(key, start, stop);
            // Select with the DeserializeObject<T> method group converts each text in head-to-tail
            // order, and ToList runs the conversion immediately. A failure on any item therefore
            // throws here, and no partial collection is returned.
            return serializedCollection.Select(SerializeUtils.DeserializeObject<T>).ToList();
        }

        /// <summary>
        /// Asynchronously gets the specified elements of the List<typeparamref name="T"/> stored at key.
        /// </summary>
        /// <typeparam name="T">The type of the generic collection.</typeparam>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <param name="start">The start zero based index.</param>
        /// <param name="stop">The stop zero based index.</param>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static async Task<ICollection<T>> GetListItemRangeAsync<T>(this IConnectionMultiplexer redis, string key, long start, long stop)
        {
            // Awaits the text range first, so deserialization only begins once the whole range has
            // arrived.
            ICollection<string> serializedCollection = await redis.GetListItemRangeAsync(key, start, stop);
            // Converts the items in their list order into a new List<T>. Any item that fails to
            // convert faults the returned task.
            return serializedCollection.Select(SerializeUtils.DeserializeObject<T>).ToList();
        }

        /// <summary>
        /// Returns the specified elements of the list stored at key.
        /// </summary>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <param name="start">The start zero based index.</param>
        /// <param name="stop">The stop zero based index.</param>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static ICollection<string> GetListItemRange(this IConnectionMultiplexer redis, string key, long start, long stop)
        {
            // Check runs before the read, like every other direct Redis call here.
            ConnectionLimitUtils.Check();
            // LRANGE includes both ends: start 0 with stop 2 returns three items, and 0 with -1
            // returns the whole list. Indexes past the end are clamped. A start beyond the end or
            // after stop gives an empty result, not an error, and so does a missing key. Each
            // RedisValue is cast to string and the results are collected into a List.
            return redis
                .GetDatabase()
                .ListRange(key, start, stop)
                .Select(redisValue => (string)redisValue)
                .ToList();
        }

        /// <summary>
        /// Asynchronously returns the specified elements of the list stored at key.
        /// </summary>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <param name="start">The start zero based index.</param>
        /// <param name="stop">The stop zero based index.</param>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static async Task<ICollection<string>> GetListItemRangeAsync(this IConnectionMultiplexer redis, string key, long start, long stop)
        {
            // Check runs synchronously before the range request is sent.
            ConnectionLimitUtils.Check();
            // The server returns the items as a RedisValue array. The inclusive range and clamping
            // rules are the same as in the blocking form.
            RedisValue[] collection = await redis.GetDatabase().ListRangeAsync(key, start, stop);
            // Casts each value to string in list order and copies the results into a List before
            // returning.
            return collection
                .Select(redisValue => (string)redisValue)
                .ToList();
        }

        #endregion

        #region RemoveListItem

        /// <summary>
        /// Removes the first count occurrences of values from the list (0 will remove all occurrences).
        /// </summary>
        /// <typeparam name="T">The type of the object to remove from the list.</typeparam>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <param name="value">The value to remove from the list.</param>
        /// <param name="repetitions">The repetitions to remove, (0 will remove all occurrences).</param>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static long RemoveListItem<T>(this IConnectionMultiplexer redis, string key, T value, int repetitions = 0)
        {
            // Removal compares the stored text with the serialized value byte for byte. Only items
            // stored with exactly the same serialized text match, so an object whose text differs
            // in any character removes nothing.
            string serializedObject = value.SerializeObject();
            // The default of 0 is forwarded as the count, and LREM treats a count of 0 as remove
            // every match.
            return redis.RemoveListItem(key, serializedObject, repetitions);
        }

        /// <summary>
        /// Asynchronously removes the first count occurrences of values from the list (0 will remove all occurrences).
        /// </summary>
        /// <typeparam name="T">The type of the object to remove from the list.</typeparam>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <param name="value">The value to remove from the list.</param>
        /// <param name="repetitions">The repetitions to remove, (0 will remove all occurrences).</param>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static async Task<long> RemoveListItemAsync<T>(this IConnectionMultiplexer redis, string key, T value, int repetitions = 0)
        {
            // The value is serialized synchronously before the first await, and a failure faults
            // the returned task.
            string serializedObject = value.SerializeObject();
            // Completes with the number of items actually removed, which is 0 when nothing
            // matched.
            return await redis.RemoveListItemAsync(key, serializedObject, repetitions);
        }

        /// <summary>
        /// Removes the first count occurrences of a value from the list (0 will remove all occurrences).
        /// </summary>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <param name="value">The object to remove from the list.</param>
        /// <param name="repetitions">The repetitions to remove, (0 will remove all occurrences).</param>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static long RemoveListItem(this IConnectionMultiplexer redis, string key, string value, int repetitions = 0)
        {
            // Check runs before the removal, so a throwing check leaves the list unchanged.
            ConnectionLimitUtils.Check();
            // LREM reads the sign of the count. Positive removes up to that many matches scanning
            // from the head, negative removes up to that many scanning from the tail, and zero
            // removes all matches. Example: on [a, b, a, c, a] with value a, a count of 2 gives
            // [b, c, a] and returns 2, -1 gives [a, b, a, c] and returns 1, and 0 gives [b, c] and
            // returns 3. The int count widens to a long.
            return redis.GetDatabase().ListRemove(key, value, repetitions);
        }

        /// <summary>
        /// Asynchronously removes the first count occurrences of a value from the list (0 will remove all occurrences).
        /// </summary>
        /// <param name="redis">The Redis instance.</param>
        /// <param name="key">The key that represents the list.</param>
        /// <param name="value">The object to remove from the list.</param>
        /// <param name="repetitions">The repetitions to remove, (0 will remove all occurrences).</param>
        /// <remarks>Redis Support (ASCII): http://redis.io/commands </remarks>
        public static async Task<long> RemoveListItemAsync(this IConnectionMultiplexer redis, string key, string value, int repetitions = 0)
        {
            // Check runs on the caller's thread before the removal is awaited.
            ConnectionLimitUtils.Check();
            // An awaited LREM with the same sign rules. It completes with the number of items
            // removed.
            return await redis.GetDatabase().ListRemoveAsync(key, value, repetitions);
        }

        #endregion
    }
}
