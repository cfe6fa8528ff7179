/*
 * Pairs one tag read with its position in the read stream, for delivery to subscribers.
 */
using Newtonsoft.Json;

namespace CYSAREX.Connector.Models
{
    /// <summary>
    /// Tag read item class to be returned in a subscription
    /// </summary>
    public class TagReadItem
    {
        /// <summary>
        /// Identification of the position in the stream of tags. If it was not obtained through a rewind query, it may will be null.
        /// </summary>
        [JsonProperty]
        public long? Pointer { get; }
        
        /// <summary>
        /// Tag read class
        /// </summary>
        [JsonProperty]
        public TagReadTsModel TagRead { get; }

        /// <summary>
        /// The pointer parameter is a non-nullable long, so Pointer is never null on an instance
        /// built here.
        /// </summary>
        public TagReadItem(long pointer, TagReadTsModel tagRead)
        {
            Pointer = pointer;
            TagRead = tagRead;
        }
    }
}
