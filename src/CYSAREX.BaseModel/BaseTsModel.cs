/*
 * Base for the JSON models. Each derived class passes itself as T, so ParseJson and ParseJsonList
 * return the concrete type, while ToString serializes the whole object.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace CYSAREX.BaseModel
{
    [System.Serializable]
    public class BaseTsModel<T>
    {
        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }

        public static T ParseJson(string data)
        {
            return JsonConvert.DeserializeObject<T>(data);
        }

        public static List<T> ParseJsonList(string data)
        {
            return JsonConvert.DeserializeObject<List<T>>(data);
        }
    }

    public static class ModelExtension
    {
        /// <summary>
        /// Writes the list as a JSON array, the form that ParseJsonList reads back.
        /// </summary>
        public static string ToStringList<T>(this List<T> data)
        {
            return JsonConvert.SerializeObject(data);
        }
    }
}
