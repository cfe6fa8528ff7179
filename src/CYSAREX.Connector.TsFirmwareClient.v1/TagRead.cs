/*
 * The firmware reader's tag reads: each read with its pointer (1, 2, 3... in the order the reader
 * took them), as the tag-read page and the rewind pages carry them.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace CYSAREX.Connector.TsFirmwareClient.v1
{
    public class TagReadItem
    {
        [JsonProperty("Pointer")]
        public long? Pointer { get; set; }

        [JsonProperty("TagRead")]
        public TagReadTsModel TagRead { get; set; }
    }

    public class TagReadTsModel
    {
        [JsonProperty("ReadType")]
        public int? ReadType { get; set; }

        [JsonProperty("Moment")]
        public DateTime? Moment { get; set; }

        [JsonProperty("UtcMoment")]
        public DateTime? UtcMoment { get; set; }

        [JsonProperty("Antena")]
        public int? Antena { get; set; }

        [JsonProperty("Chip")]
        public long? Chip { get; set; }

        [JsonProperty("TimingPoint")]
        public string TimingPoint { get; set; }

        [JsonProperty("RaceCode")]
        public string RaceCode { get; set; }

        [JsonProperty("Payload")]
        public Dictionary<string, string> Payload { get; set; }
    }
}
