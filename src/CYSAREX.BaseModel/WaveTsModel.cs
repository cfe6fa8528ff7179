/*
 * Start wave of a race with an id, gun and approximate times, race code, description and payload.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace CYSAREX.BaseModel
{
    public class WaveTsModel: BaseTsModel<WaveTsModel>
    {
        public Guid Id { get; set; }

        /// <summary>
        /// Never written to JSON, so it is 0 after ParseJson.
        /// </summary>
        [JsonIgnore]
        public int IdEvent { get; set; }

        public int IdGunWave { get; set; }

        /// <summary>
        /// Nullable, so an unset time is written as null.
        /// </summary>
        public DateTime? GunTime { get; set; }
        public DateTime? AproxTime { get; set; }
        public string RaceCode { get; set; }

        public string WaveDescription { get; set; }

        public Dictionary<string, string> Payload { get; set; }

        public WaveTsModel()
        {
            Id = Guid.NewGuid();

            Payload = new Dictionary<string, string>();
        }

    }
}
