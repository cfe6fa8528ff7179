/*
 * Holds an immutable battery reading for one chip at a timing point, taken at local and UTC
 * moments.
 */
using System;
using Newtonsoft.Json;

namespace CYSAREX.Connector.Providers.ChipBattery
{
    public class ChipBatteryEntity
    {
        public ChipBatteryEntity(string chipNumber, int batteryLevel, string timingPoint, DateTime moment, DateTime utcMoment)
        {
            BatteryLevel = batteryLevel;
            ChipNumber = chipNumber;
            // Pads to eight digits with zeros, so "123" becomes "00000123"; longer numbers stay as
            // they are, and a null chipNumber throws.
            this.PaddedChipNumber = chipNumber.PadLeft(8, '0');
            TimingPoint = timingPoint;
            Moment = moment;
            UtcMoment = utcMoment;
        }

        public int BatteryLevel { get; }
        public string TimingPoint { get; }
        public string ChipNumber { get; }

        [JsonIgnore]
        public string PaddedChipNumber { get; }

        /// <summary>
        /// The local moment is left out of JSON, but PrintableMoment, which is computed from it, is
        /// still serialized.
        /// </summary>
        [JsonIgnore]
        public DateTime Moment { get; }
        public DateTime UtcMoment { get; }
        public string PrintableMoment => Moment.ToString("yyyy-MM-dd HH:mm:ss");
    }
}
