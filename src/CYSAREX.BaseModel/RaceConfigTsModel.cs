/*
 * Race setup for one timing point: names and codes, time zone, local and UTC start and end times,
 * start waves, chip filters and extra payload.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace CYSAREX.BaseModel
{
    public class RaceConfigTsModel : BaseTsModel<RaceConfigTsModel>
    {

        public Guid Id { get; set; }
        public string RaceName { get; set; }
        public string RaceCode { get; set; }
        public string TimingPoint { get; set; }
        public string TimeZoneAbbr { get; set; }
        public string TimeZoneName { get; set; }
        public int TimeZoneOffset { get; set; }
        public DateTime StartDateTime { get; set; }

        public DateTime EndDateTime { get; set; }


        /// <summary>
        /// UTC times are stored separately; nothing here derives them from the local times or from
        /// the offset.
        /// </summary>
        public DateTime UtcStartDateTime { get; set; }

        public DateTime UtcEndDateTime { get; set; }

        public List<WaveTsModel> WaveList { get; set; }

        public List<ChipFilterTsModel> ChipFilterList { get; set; }

        public Dictionary<string, string> Payload { get; set; }

        public RaceConfigTsModel()
        {
            // A fresh id is made on each construction; parsing JSON overwrites it when the text
            // carries an Id.
            Id = Guid.NewGuid();

            WaveList = new List<WaveTsModel>();
            ChipFilterList = new List<ChipFilterTsModel>();

            RaceCode = string.Empty;

            Payload = new Dictionary<string, string>();
        }
    }
}
