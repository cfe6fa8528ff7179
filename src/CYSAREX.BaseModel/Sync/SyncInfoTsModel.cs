/*
 * Carries a single time value plus extra payload, exchanged as JSON during clock synchronisation.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace CYSAREX.BaseModel.Sync
{
    public class SyncInfoTsModel : BaseTsModel<SyncInfoTsModel>
    {
        public DateTime Time { get; set; }

        public Dictionary<string, string> Payload { get; set; }

        public SyncInfoTsModel()
        {
            Payload = new Dictionary<string, string>();
        }
    }
}
