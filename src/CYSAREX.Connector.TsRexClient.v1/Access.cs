/*
 * The TsRex reader's login answer: the token, the pointer of its latest read and what the
 * reader is (id, name, type).
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace CYSAREX.Connector.TsRexClient.v1
{
    public class TsConnectorAccessOutput
    {
        [JsonProperty("Token")]
        public Guid? Token { get; set; }

        [JsonProperty("TagReadPointer")]
        public long? TagReadPointer { get; set; }

        [JsonProperty("Info")]
        public DeviceInfoTsModel Info { get; set; }
    }

    public class DeviceInfoTsModel
    {
        [JsonProperty("UniqueId")]
        public Guid? UniqueId { get; set; }

        [JsonProperty("Name")]
        public string Name { get; set; }

        [JsonProperty("Type")]
        public DeviceType? Type { get; set; }

        [JsonProperty("Payload")]
        public Dictionary<string, string> Payload { get; set; }
    }

    /// <summary>
    /// The device type codes of the connector's models (20 is a TsRex reader).
    /// </summary>
    public enum DeviceType
    {
        _1 = 1,
        _2 = 2,
        _10 = 10,
        _20 = 20,
        _30 = 30,
        _50 = 50
    }
}
