/*
 * Describes one device for discovery messages. The sender serializes it to JSON and the receiver
 * deserializes it, with one- or two-letter property names to keep each datagram short.
 */
namespace CYSAREX.DiscoveryEngine
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using static CYSAREX.BaseModel.DeviceInfoTsModel;
    using Newtonsoft.Json;

    [Serializable]
    [DataContract]
    public class DiscoveryInfo
    {
        /// <summary>
        /// When "dt" is absent from a message, deserialization leaves this default in place.
        /// </summary>
        [JsonProperty(PropertyName = "dt")]
        public DeviceType Type { get; set; } = DeviceType.TsOne;

        [JsonProperty(PropertyName = "n")]
        public string TsName { get; set; }

        [JsonProperty(PropertyName = "u")]
        public string TsUniqueId { get; set; }

        [JsonProperty(PropertyName = "t")]
        public string TimingPoint { get; set; }

        [JsonProperty(PropertyName = "l")]
        public List<string> AddressList { get; set; }

        [JsonProperty(PropertyName = "p")]
        public Dictionary<string, string> Properties { get; set; }

        /// <summary>
        /// Starts both collections empty, so a message that omits "l" or "p" still yields empty
        /// collections rather than null.
        /// </summary>
        public DiscoveryInfo()
        {
            AddressList = new List<string>();
            Properties = new Dictionary<string, string>();
        }
    }
}
