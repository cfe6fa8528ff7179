/*
 * Message envelope made of a string-to-string property map plus JSON content. Extension methods
 * store the message type under a fixed key and convert content and properties to and from JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace CYSAREX.BaseModel
{
    /// <summary>
    /// TsPacket wrapper to share information between Timing System components
    /// </summary>
    public class TsPacket : BaseTsModel<TsPacket>
    {
        /// <summary>
        /// Basic properties for the message.
        /// All messages MUST have a MessageType property to allow dispatch on both received and send messages.
        /// </summary>
        public Dictionary<string, string> Properties { get; set; }

        /// <summary>
        /// Json representation of the message Content.
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// TsPacket constructor.
        /// </summary>
        public TsPacket() 
        { 
            Properties = new Dictionary<string, string>();
        }
    }

    public static class TsPacketExtension
    {
        // Property key constants
        private const string MessageType = "__TSP_T";

        public static void SetMessageType(this TsPacket tsPacket, string value)
        {
            // Stored as raw text, not JSON, so read it with GetMessageType rather than
            // GetProperty.
            tsPacket.Properties[MessageType] = value;
        }

        public static string GetMessageType(this TsPacket tsPacket)
        {
            // The indexer lookup throws KeyNotFoundException when no message type was set.
            return tsPacket.Properties[MessageType];
        }

        public static void SetContent<T>(this TsPacket tsPacket, string type, T content)
        {
            // Sets the payload and the type name together; GetContent must then be called with a
            // matching T.
            tsPacket.Content = JsonConvert.SerializeObject(content);
            tsPacket.SetMessageType(type);
        }

        public static T GetContent<T>(this TsPacket tsPacket)
        {
            return JsonConvert.DeserializeObject<T>(tsPacket.Content);
        }
        
        public static void SetProperty<T>(this TsPacket tsPacket, string key, T value)
        {
            // Values are stored as JSON, so 5 becomes 5 and the string abc becomes "abc" with
            // quotes; read them back with GetProperty<T>.
            tsPacket.Properties[key] = JsonConvert.SerializeObject(value);
        }

        public static T GetProperty<T>(this TsPacket tsPacket, string key)
        {
            // A missing key yields default(T), such as null or 0, instead of throwing.
            if (tsPacket.Properties.ContainsKey(key))
                return JsonConvert.DeserializeObject<T>(tsPacket.Properties[key]);
            else
                return default(T);
        }
        
    }
}
