/*
 * Records a single chip read at a timing point: read type, local and UTC moments, antenna, chip,
 * timing point, race code and a string payload. Values come in through the constructor. Afterwards
 * only the timing point and the two moments can change, through ForceTimingPoint and ApplyOffset.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace CYSAREX.Connector.Models
{
    /// <summary>
    /// Model definition for the server subscribed events
    /// </summary>
    public class TagReadTsModel
    {
        /// <summary>
        /// Type of the read
        /// </summary>
        [JsonProperty]
        public int ReadType { get; }

        /// <summary>
        /// Moment of the read in the time zone local time of the server
        /// </summary>
        [JsonProperty]
        public DateTime Moment { get; private set; }

        /// <summary>
        /// Moment of the read in the UTC time zone
        /// </summary>
        [JsonProperty]
        public DateTime UtcMoment { get; private set; }

        /// <summary>
        /// Number of the antenna who obtained this tag
        /// </summary>
        [JsonProperty]
        public int Antena { get; }

        /// <summary>
        /// Identification of the tag
        /// </summary>
        [JsonProperty]
        public string Chip { get; }

        /// <summary>
        /// Name of the TimingPoint where these reads were obtained
        /// </summary>
        [JsonProperty]
        public string TimingPoint { get; private set; }

        /// <summary>
        /// Code of the race to which the reads was assigned
        /// </summary>
        [JsonProperty]
        public string RaceCode { get; }

        /// <summary>
        /// Dictionary containing the payload, key of type string and value of any type
        /// </summary>
        [JsonProperty]
        public IReadOnlyDictionary<string, string> Payload { get; }

        /// <summary>
        /// antena defaults to 1 when omitted. The payload dictionary is kept as the same instance
        /// behind the read-only interface.
        /// </summary>
        public TagReadTsModel(int readType,
            DateTime moment,
            DateTime utcMoment,
            string chip,
            string timingPoint,
            string raceCode,
            Dictionary<string, string> payload,
            int antena = 1)
        {
            ReadType = readType;
            Moment = moment;
            UtcMoment = utcMoment;
            Antena = antena;
            Chip = chip;
            TimingPoint = timingPoint;
            RaceCode = raceCode;
            Payload = payload;
        }

        /// <summary>
        /// Replaces the timing point on an existing read and leaves every other field untouched.
        /// </summary>
        public void ForceTimingPoint(string timingPoint)
        {
            TimingPoint = timingPoint;
        }
        /// <summary>
        /// Both moments shift by the same offset, so the gap between them stays fixed. An offset of
        /// -2 seconds turns 10:00:05 into 10:00:03 in each. DateTime.Add keeps each value's Kind
        /// and throws ArgumentOutOfRangeException beyond the DateTime range.
        /// </summary>
        public void ApplyOffset(TimeSpan offset)
        {
            Moment = Moment.Add(offset);
            UtcMoment = UtcMoment.Add(offset);
        }
    }
}
