/*
 * Holds one page of tag reads replayed from the timing system, along with a token for fetching the
 * following page and a read count. All values are fixed by the constructor and exposed read-only
 * for JSON exchange.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace CYSAREX.Connector.Models
{
    /// <summary>
    /// Class aimed to provide a TS rewind read. It means, once started, the tags read by the TS can be rewinded.
    /// </summary>
    public class RewindResult
    {
        /// <summary>
        /// Data list related to this query
        /// </summary>
        [JsonProperty]
        public IReadOnlyList<TagReadTsModel> Data { get; }

        /// <summary>
        /// A token used to joint the next query result to this one. Generated only when querying Tag Reads is enabled.
        /// When no more data is in the pool, this value will be unavailable
        /// </summary>
        [JsonProperty]
        public Guid? ContinuationToken { get; }

        /// <summary>
        /// Amount of returned tag reads in this answer
        /// </summary>
        [JsonProperty]
        public int TotalCount { get; }

        /// <summary>
        /// Data keeps the caller's list instance rather than a copy, so later changes to that list
        /// show through the read-only view.
        /// </summary>
        public RewindResult(List<TagReadTsModel> data, Guid? continuationToken, int totalCount)
        {
            Data = data;
            ContinuationToken = continuationToken;
            TotalCount = totalCount;
        }
    }
}
