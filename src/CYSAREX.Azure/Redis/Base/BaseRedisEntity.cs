/*
 * Gives cache entities JSON round-tripping with Json.NET: ToString serializes the instance, and
 * ParseJson rebuilds a T from text.
 */
using Newtonsoft.Json;

namespace CYSAREX.Azure.Redis.Base
{
    public class BaseRedisEntity<T>
    {
        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }

        public static T ParseJson(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }   
}
