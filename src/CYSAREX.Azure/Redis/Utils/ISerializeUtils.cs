/*
 * Contract for turning objects, collections and scored dictionaries into strings and back, with
 * each serialize method paired with a deserialize counterpart; dictionary keys change type while
 * their double values keep theirs.
 */
using System.Collections.Generic;

namespace CYSAREX.Azure.Redis.Utils
{
    public interface ISerializeUtils
    {
        string serializeObject<T>(T objectToSerialize);
        T deserializeObject<T>(string stringToDeserialize);
        ICollection<string> serializeCollection<T>(ICollection<T> collectionToSerialize);
        ICollection<T> deserializeCollection<T>(ICollection<string> collectionToDeserialize);
        IDictionary<string, double> serializeDictionary<T>(IDictionary<T, double> dictionaryToSerialize);
        IDictionary<T, double> deserializeDictionary<T>(IDictionary<string, double> dictionaryToDeserialize);
    }
}
