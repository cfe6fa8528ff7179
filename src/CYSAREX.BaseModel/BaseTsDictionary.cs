/*
 * Dictionary base that writes its entries as a JSON object through ToString and reads the derived
 * type T back with ParseJson.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace CYSAREX.BaseModel
{
    public class BaseTsDictionary<T, TKey, TValue> : Dictionary<TKey, TValue>
    {
        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }

        public static T ParseJson(string data)
        {
            return JsonConvert.DeserializeObject<T>(data);
        }
    }
}
