/*
 * Tests of the Azure library's Redis part against the redis-server on 127.0.0.1:6379: keys,
 * strings, lists, sets and sorted sets, scans paged by a continuation token, cache entities and
 * the per-second operation limit, and one connection for first calls made at once. Each test's
 * keys start with its own "azt:<guid>:" prefix and are deleted afterwards.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CYSAREX.Azure.Redis;
using CYSAREX.Azure.Redis.Base;
using CYSAREX.Azure.Redis.Operations;
using StackExchange.Redis;
using Xunit;

namespace CYSAREX.Connector.Tests.Azure
{
    /// <summary>
    /// xUnit runs the classes of one collection one after another, never in parallel. These tests
    /// share the connection and the operation limit that RedisConfiguration and RedisManager hold,
    /// and one of them lowers that limit, so none may overlap.
    /// </summary>
    [Collection("Redis")]
    public class RedisTests : IDisposable
    {
        private const string RedisHost = "127.0.0.1:6379";
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own prefix: "azt:" plus
        /// 32 hex digits with no hyphens. Keys from different tests and runs never meet, and
        /// Dispose deletes only this test's keys.
        /// </summary>
        private readonly string _prefix = $"azt:{Guid.NewGuid():N}:";
        private readonly IConnectionMultiplexer _redis;

        public RedisTests()
        {
            // Runs before every test and sets the per-second limit back to 10000, so the limit of
            // 3 set by the limit test does not slow the tests that follow it.
            RedisConfiguration.Configure(RedisHost, 10000);
            // The multiplexer that the following calls use, such as SetString and GetKeys, is the
            // one RedisManager hands out.
            _redis = RedisManager.GetRedisManager();
        }

        public void Dispose()
        {
            // Looks up the keys on the first endpoint only, then deletes all of them in one
            // KeyDelete call.
            var server = _redis.GetServer(_redis.GetEndPoints()[0]);
            _redis.GetDatabase().KeyDelete(server.Keys(pattern: _prefix + "*").ToArray());
        }

        /// <summary>
        /// BaseRedisEntity&lt;Runner&gt; gives Runner the JSON ToString and the static ParseJson
        /// that the cache entity test uses for its round trip.
        /// </summary>
        public class Runner : BaseRedisEntity<Runner>
        {
            public string Name { get; set; }
            public int Bib { get; set; }
        }

        private class KeysProvider : BaseRedisProvider
        {
            /// <summary>
            /// A subclass makes BaseRedisProvider's GetKeys reachable, so the test can compare that
            /// unpaged lookup with the token-paged scan.
            /// </summary>
            public static List<string> Keys(string pattern) => GetKeys(pattern);
        }

        [Fact]
        public void FirstCallsAtOnceShareOneConnection()
        {
            // Clears the cached instance so that both tasks find none and race to create the first
            // connection. The Barrier(2) lets them through together. Distinct then collapses two
            // references to the same multiplexer into one, which Assert.Single requires.
            RedisManager.SetInstance(null);
            var start = new Barrier(2);
            var calls = Enumerable.Range(0, 2).Select(_ => Task.Run(() => { start.SignalAndWait(); return RedisManager.GetRedisManager(); })).ToArray();
            Assert.Single(calls.Select(call => call.Result).Distinct());
        }

        [Fact]
        public void KeysExpireRenameAndRemove()
        {
            var key = _prefix + "k";
            Assert.True(_redis.SetString(key, "v", TimeSpan.FromMinutes(5)));
            // Allows up to a minute to pass between the set and the read of the 5-minute expiry.
            Assert.InRange(_redis.GetKeyExpirationTime(key).Value, TimeSpan.FromMinutes(4), TimeSpan.FromMinutes(5));
            Assert.True(_redis.SetKeyExpirationTime(key, TimeSpan.FromSeconds(30)));
            // Comparing a null TimeSpan? with <= yields false, so this check also fails if the key
            // has lost its expiry.
            Assert.True(_redis.GetKeyExpirationTime(key) <= TimeSpan.FromSeconds(30));

            // After the rename the value lives only under the new key, so the old key reads as
            // missing and the new one can be removed.
            Assert.True(_redis.RenameKey(key, key + "2"));
            Assert.False(_redis.ExistKey(key));
            Assert.True(_redis.RemoveKey(key + "2"));
            Assert.False(_redis.ExistKey(key + "2"));
        }

        [Fact]
        public void KeyScanMovesItsTokenOnUntilEveryKeyIsRead()
        {
            // Both sides of the final comparison are sorted the same way, so the order in which
            // the scan returns keys does not matter.
            var expected = Enumerable.Range(0, 30).Select(i => $"{_prefix}scan:{i}").OrderBy(k => k).ToList();
            _redis.SetStringCollection(expected.Select(k => new KeyValuePair<string, string>(k, "v")).ToList());

            var token = new ContinuatorToken();
            var read = new List<string>();
            var calls = 0;
            do
            {
                // Each call returns one page and moves the token on. The token tells the loop
                // whether another page is left.
                read.AddRange(_redis.GetKeys(token, _prefix + "scan:*"));
                calls++;
            } while (token.IsContinuable() && calls < 1000);

            Assert.InRange(calls, 2, 999);
            // Distinct is used because a key can come back on more than one page of a scan.
            Assert.Equal(expected, read.Distinct().OrderBy(k => k));
            // The unpaged lookup must return the same 30 keys in a single call.
            Assert.Equal(expected, KeysProvider.Keys(_prefix + "scan:*").Distinct().OrderBy(k => k));
        }

        [Fact]
        public void StringsAreStoredAsJsonOrAsGivenSingleAndInBatches()
        {
            var key = _prefix + "s";
            // The object is stored as JSON. Even with null given as the expiry, the key gets a
            // time to live, as the NotNull check shows.
            _redis.SetString(key, new Runner { Name = "Ana", Bib = 7 }, null);
            Assert.Equal("Ana", _redis.GetString<Runner>(key).Name);
            Assert.NotNull(_redis.GetKeyExpirationTime(key));

            _redis.SetString(key, "plain", null);
            _redis.SetString<string>(key + "j", "plain", null);
            // The plain string overload stores "plain" as given, while SetString<string>
            // serializes it, so the second value carries JSON quotes. The untyped batch read
            // returns the raw values in the order of the keys.
            Assert.Equal(new[] { "plain", "\"plain\"" }, _redis.GetStringCollection(new[] { key, key + "j" }));

            _redis.SetStringCollection(new List<KeyValuePair<string, int>> { new KeyValuePair<string, int>(key + "1", 1), new KeyValuePair<string, int>(key + "2", 2) });
            Assert.Equal(new[] { 1, 2 }, _redis.GetStringCollection<int>(new[] { key + "1", key + "2" }));
            // Unlike the single object write above, the batch write leaves its keys with no
            // expiry.
            Assert.Null(_redis.GetKeyExpirationTime(key + "1"));
        }

        [Fact]
        public void CacheEntitiesRoundTripThroughTheirJson()
        {
            var key = _prefix + "e";
            // The entity's ToString text is stored as an ordinary string, and ParseJson reads it
            // back into a Runner.
            _redis.SetString(key, new Runner { Name = "Bo", Bib = 9 }.ToString(), null);
            Assert.Equal(9, Runner.ParseJson(_redis.GetString(key)).Bib);
        }

        [Fact]
        public void ListsPushPopAndRange()
        {
            var key = _prefix + "l";
            // After the right push of 2 and 3, the left push of 1 and the right push of "four",
            // the list holds 1, 2, 3, "four". The count is 4, and the range 0 to 2 covers both
            // ends, giving 1, 2, 3.
            _redis.RightPushListItemCollection(key, new List<int> { 2, 3 });
            _redis.LeftPushListItem(key, 1);
            _redis.RightPushListItem(key, "four");

            Assert.Equal(4, _redis.CountListItems(key));
            Assert.Equal(new[] { 1, 2, 3 }, _redis.GetListItemRange<int>(key, 0, 2));
            // Popping from the right returns "four" and popping from the left returns 1, each read
            // as the type asked for.
            Assert.Equal("four", _redis.RightPopListItem(key));
            Assert.Equal(1, _redis.LeftPopListItem<int>(key));
        }

        [Fact]
        public void SetsCombineAndScanPageByPage()
        {
            var a = _prefix + "a";
            var b = _prefix + "b";
            _redis.AddSetItemCollection(a, new List<int> { 1, 2, 3 });
            _redis.AddSetItem(b, 2);
            Assert.True(_redis.ContainsSetItem(a, 3));
            // With a = {1, 2, 3} and b = {2}, the intersection is {2} and a minus b is {1, 3}. The
            // difference is sorted because set members come back in no fixed order.
            Assert.Equal(new[] { 2 }, _redis.IntersectionSetItems<int>(a, b));
            Assert.Equal(new[] { 1, 3 }, _redis.DifferenceSetItems<int>(a, b).OrderBy(x => x));

            var big = _prefix + "big";
            // The set holds 200 members so that the scan takes more than one call, which the
            // InRange check below requires.
            var members = Enumerable.Range(0, 200).Select(i => "m" + i).OrderBy(m => m).ToList();
            _redis.AddSetItemCollection(big, members);
            var token = new ContinuatorToken();
            var read = new List<string>();
            var calls = 0;
            do
            {
                read.AddRange(_redis.SelectSetItems(big, token));
                calls++;
            } while (token.IsContinuable() && calls < 1000);

            Assert.InRange(calls, 2, 999);
            Assert.Equal(members, read.Distinct().OrderBy(m => m));
        }

        [Fact]
        public void SortedSetsOrderByScoreAndScanPageByPage()
        {
            var key = _prefix + "z";
            // The scores are 30, 10 and 20, so ascending rank gives 1, 2, 3. The score map keyed
            // by member gives 20 for member 2.
            _redis.AddSortedSetItemCollection(key, new Dictionary<int, double> { [3] = 30, [1] = 10, [2] = 20 });
            Assert.Equal(new[] { 1, 2, 3 }, _redis.GetSortedSetItemsOrderByRank<int>(key));
            Assert.Equal(20, _redis.GetSortedSetItemsOrderByRankWithScore<int>(key)[2]);
            // Member 1 goes from 10 to 35, so in descending order it now comes first: 1 (35), 3
            // (30), 2 (20).
            _redis.IncrementScoreSortedSetItems(key, 1, 25);
            Assert.Equal(new[] { 1, 3, 2 }, _redis.GetSortedSetItemsOrderByRank<int>(key, order: SortedSetsOperations.OrderOptions.Descending));

            var big = _prefix + "zbig";
            // Each member "m" + i gets the score i. Storing the entries in a dictionary collapses
            // any member that a scan returns twice, so the count must be exactly 200 and "m42"
            // must score 42.
            _redis.AddSortedSetItemCollection(big, Enumerable.Range(0, 200).ToDictionary(i => "m" + i, i => (double)i));
            var token = new ContinuatorToken();
            var read = new Dictionary<string, double>();
            var calls = 0;
            do
            {
                foreach (var entry in _redis.SelectSortedSetItems(big, token))
                    read[entry.Key] = entry.Value;
                calls++;
            } while (token.IsContinuable() && calls < 1000);

            Assert.InRange(calls, 2, 999);
            Assert.Equal(200, read.Count);
            Assert.Equal(42, read["m42"]);
        }

        [Fact]
        public void OperationsBeyondTheLimitWaitForTheNextSecond()
        {
            // Lowers the limit to 3 operations per second for this test only. The next test's
            // constructor sets it back.
            RedisConfiguration.Configure(RedisHost, 3);
            var watch = Stopwatch.StartNew();
            // At most 2 x 3 + 1 operations fit before the second reset of the per-second count.
            for (var i = 0; i < 8; i++)
                _redis.ExistKey(_prefix + "x");
            // The eighth call has to wait for the second reset of the count, which comes about a
            // second in. The 900 ms bound leaves room for timer granularity.
            Assert.True(watch.ElapsedMilliseconds >= 900, $"{watch.ElapsedMilliseconds} ms");
        }
    }
}
