/*
 * Serializes any object to JSON text with Newtonsoft's defaults, honouring the entities'
 * JsonIgnore and JsonConverter attributes.
 */
using Newtonsoft.Json;

namespace CYSAREX.Connector.Helpers.Json
{
    public static class JsonHelper
    {
        public static string ToJson(object value)
        {
            return JsonConvert.SerializeObject(value);
        }
    }
}
