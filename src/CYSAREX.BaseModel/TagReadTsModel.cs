/*
 * One RFID tag read: read type, local and UTC moments, antenna number, chip number, timing point,
 * race code and extra payload.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace CYSAREX.BaseModel
{
    public class TagReadTsModel : BaseTsModel<TagReadTsModel>
    {
        public int ReadType { get; set; }

        public DateTime Moment { get; set; } // LOCAL TIME

        public DateTime UtcMoment { get; set; } // SERVERTIME CONVERTED TO UTC

        public int Antena { get; set; }

        /// <summary>
        /// The chip number is a 64-bit integer and is written to JSON as a number.
        /// </summary>
        public long Chip { get; set; }

        public string TimingPoint { get; set; }
        public string RaceCode { get; set; }

        public Dictionary<string, string> Payload { get; set; }

        public TagReadTsModel()
        {
            Payload = new Dictionary<string, string>();
        }
    }
}
