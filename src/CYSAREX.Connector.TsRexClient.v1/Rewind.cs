/*
 * A rewind on the TsRex reader: the request for the reads between two moments, the session
 * token it answers with, and the pages of reads fetched with that token.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace CYSAREX.Connector.TsRexClient.v1
{
    public class RewindPostEntry
    {
        [JsonProperty("From")]
        public DateTime? From { get; set; }

        [JsonProperty("To")]
        public DateTime? To { get; set; }
    }

    public class RewindPostOutput
    {
        [JsonProperty("ContinuationToken")]
        public Guid? ContinuationToken { get; set; }
    }

    public class RewindGetOutput
    {
        /// <summary>
        /// Null on the last page.
        /// </summary>
        [JsonProperty("ContinuationToken")]
        public Guid? ContinuationToken { get; set; }

        /// <summary>
        /// The number of reads in this page.
        /// </summary>
        [JsonProperty("TotalCount")]
        public int? TotalCount { get; set; }

        [JsonProperty("Data")]
        public ICollection<TagReadTsModel> Data { get; set; }
    }
}
