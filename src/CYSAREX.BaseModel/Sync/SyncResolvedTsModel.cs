/*
 * Result of clock synchronisation: an offset, the time it was taken, and extra payload.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace CYSAREX.BaseModel.Sync
{
    public class SyncResolvedTsModel : BaseTsModel<SyncResolvedTsModel>
    {
        /// <summary>
        /// Json.NET writes a TimeSpan as text such as 00:00:01.5000000.
        /// </summary>
        public TimeSpan Offset { get; set; }
        public DateTime SyncTime { get; set; }

        public Dictionary<string, string> Payload { get; set; }

        public SyncResolvedTsModel()
        {
            Payload = new Dictionary<string, string>();
        }
    }
}
