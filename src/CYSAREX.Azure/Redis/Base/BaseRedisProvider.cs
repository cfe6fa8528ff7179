/*
 * Base for cache providers: one connection, created once in the static constructor and shared by
 * every subclass. It adds helpers to strip text to ASCII letters and digits and to gather every
 * key matching a pattern, page by page.
 */
using StackExchange.Redis;
using System.Collections.Generic;
using CYSAREX.Azure.Redis.Operations;

namespace CYSAREX.Azure.Redis.Base
{
    public class BaseRedisProvider
    {
        protected static readonly IConnectionMultiplexer CacheManager;

        static BaseRedisProvider()
        {
            CacheManager = RedisManager.GetRedisManager();
        }

        protected static string RemoveSpecialCharacters(string str)
        {
            // For example, "user-42 @x" becomes "user42x"; accented and other non-ASCII letters
            // are removed as well.
            return System.Text.RegularExpressions.Regex.Replace(str, "[^a-zA-Z0-9]+", string.Empty, System.Text.RegularExpressions.RegexOptions.Compiled);
        }

        protected static List<string> GetKeys(string pattern)
        {
            var token = new ContinuatorToken();
            var keys = new List<string>();

            // The same token goes into every pass; the loop relies on that call updating the
            // token, and stops once IsContinuable returns false.
            do
            {
                keys.AddRange(KeysOperations.GetKeys(CacheManager, token, pattern));
            } while (token.IsContinuable());
            return keys;
        }
    }
}
