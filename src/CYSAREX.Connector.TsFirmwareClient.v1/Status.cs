/*
 * The firmware reader's status: its sync state, whether it asks the connector for a sync, and its
 * sensor values by name, each a type code and the value as JSON text.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace CYSAREX.Connector.TsFirmwareClient.v1
{
    public class StatusOutput
    {
        [JsonProperty("IsSync")]
        public bool? IsSync { get; set; }

        [JsonProperty("IsTsConnectorSyncRequested")]
        public bool? IsTsConnectorSyncRequested { get; set; }

        [JsonProperty("Status")]
        public Dictionary<string, StatusItem> Status { get; set; }

        [JsonProperty("Moment")]
        public DateTime? Moment { get; set; }
    }

    public class StatusItem
    {
        [JsonProperty("StatusType")]
        public StatusItemStatusType? StatusType { get; set; }

        [JsonProperty("StatusValue")]
        public string StatusValue { get; set; }
    }

    /// <summary>
    /// Numeric 0, boolean 1, string 2, RFID antennas 50, battery 51.
    /// </summary>
    public enum StatusItemStatusType
    {
        _0 = 0,
        _1 = 1,
        _2 = 2,
        _50 = 50,
        _51 = 51
    }
}
