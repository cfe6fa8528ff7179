/*
 * Static facade over a replaceable ISerializeUtils instance: the internal static methods forward
 * to whatever SetInstance stored, or else to a default Json.NET implementation created on first
 * use. The collection and dictionary forms apply the single-object methods element by element, so
 * a replaced instance changes all of them together. SerializeExtensions offers the same statics
 * as extension methods, the collection form as a string array.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace CYSAREX.Azure.Redis.Utils
{
    public class SerializeUtils : ISerializeUtils
    {
        private static ISerializeUtils _instance;

        /// <summary>
        /// Replaces the implementation for every later call, including those made by
        /// CollectionUtils, and returns the instance passed in.
        /// </summary>
        public static ISerializeUtils SetInstance(ISerializeUtils inst)
        {
            return _instance = inst;
        }  
        
        /// <summary>
        /// The default instance is created once and then reused.
        /// </summary>
        private static ISerializeUtils GetInstance()
        {
            return _instance ?? (_instance = new SerializeUtils());
        }        

        internal static string SerializeObject<T>(T objectToSerialize)
        {
            return GetInstance().serializeObject<T>(objectToSerialize);
        }

        internal static  T DeserializeObject<T>(string stringToDeserialize)
        {            
            return GetInstance().deserializeObject<T>(stringToDeserialize);
        }

        internal static ICollection<string> SerializeCollection<T>(ICollection<T> collectionToSerialize)
        {
            return GetInstance().serializeCollection(collectionToSerialize);
        }

        internal static ICollection<T> DeserializeCollection<T>(ICollection<string> collectionToDeserialize)
        {
            return GetInstance().deserializeCollection<T>(collectionToDeserialize);
        }

        internal static IDictionary<string, double> SerializeDictionary<T>(IDictionary<T, double> dictionaryToSerialize)
        {
            return GetInstance().serializeDictionary(dictionaryToSerialize);
        }

        internal static IDictionary<T, double> DeserializeDictionary<T>(IDictionary<string, double> dictionaryToDeserialize)
        {
            return GetInstance().deserializeDictionary<T>(dictionaryToDeserialize);
        }

        public string serializeObject<T>(T objectToSerialize)
        {
            return JsonConvert.SerializeObject(objectToSerialize);
        }

        public T deserializeObject<T>(string stringToDeserialize)
        {
            // Null or empty text returns default(T) without calling Json.NET, so an empty stored
            // value reads as null for classes or 0 for int.
            return !string.IsNullOrEmpty(stringToDeserialize) ? JsonConvert.DeserializeObject<T>(stringToDeserialize) : default(T);
        }

        public ICollection<string> serializeCollection<T>(ICollection<T> collectionToSerialize)
        {
            // Each element goes through serializeObject, so strings come back quoted: "a" becomes
            // "\"a\"".
            return collectionToSerialize.Select(serializeObject).ToList();
        }

        public ICollection<T> deserializeCollection<T>(ICollection<string> collectionToDeserialize)
        {
            // Element order is kept, and each empty string becomes default(T).
            return collectionToDeserialize.Select(deserializeObject<T>).ToList();
        }

        public IDictionary<string, double> serializeDictionary<T>(IDictionary<T, double> dictionaryToSerialize)
        {
            // Keys become their JSON text and scores are copied; two keys with the same JSON text
            // make ToDictionary throw.
            return dictionaryToSerialize.ToDictionary(
                keyValuePair => serializeObject(keyValuePair.Key),
                keyValuePair => keyValuePair.Value);
        }

        public IDictionary<T, double> deserializeDictionary<T>(IDictionary<string, double> dictionaryToDeserialize)
        {
            // Each key string is parsed back into T; an empty key becomes default(T), and a null
            // key makes ToDictionary throw ArgumentNullException.
            return dictionaryToDeserialize.ToDictionary(
                keyValuePair => deserializeObject<T>(keyValuePair.Key),
                keyValuePair => keyValuePair.Value);
        }
    }

    internal static class SerializeExtensions
    {
        internal static string SerializeObject<T>(this T objectToSerialize) => SerializeUtils.SerializeObject(objectToSerialize);

        internal static T DeserializeObject<T>(this string stringToDeserialize) => SerializeUtils.DeserializeObject<T>(stringToDeserialize);

        internal static string[] SerializeCollection<T>(this ICollection<T> collectionToSerialize) => SerializeUtils.SerializeCollection(collectionToSerialize).ToArray();

        internal static ICollection<T> DeserializeCollection<T>(this ICollection<string> collectionToDeserialize) => SerializeUtils.DeserializeCollection<T>(collectionToDeserialize);

        internal static IDictionary<string, double> SerializeDictionary<T>(this IDictionary<T, double> dictionaryToSerialize) => SerializeUtils.SerializeDictionary(dictionaryToSerialize);

        internal static IDictionary<T, double> DeserializeDictionary<T>(this IDictionary<string, double> dictionaryToDeserialize) => SerializeUtils.DeserializeDictionary<T>(dictionaryToDeserialize);
    }
}
