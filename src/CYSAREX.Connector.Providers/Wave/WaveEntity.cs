/*
 * Holds an immutable record of one wave start on a device, with both local and UTC moments.
 */
using System;

namespace CYSAREX.Connector.Providers.Wave
{
    public class WaveEntity
    {
        public WaveEntity(string deviceName, string waveNumber, DateTime moment, DateTime utcMoment)
        {
            DeviceName = deviceName;
            WaveNumber = waveNumber;
            Moment = moment;
            UtcMoment = utcMoment;
        }

        public string DeviceName { get; }
        public string WaveNumber { get; }
        public DateTime UtcMoment { get; }
        public DateTime Moment { get; }
        /// <summary>
        /// This is the local moment formatted to milliseconds, for example 09:05:03.120.
        /// </summary>
        public string PrintableMoment => Moment.ToString("HH:mm:ss.fff");

        /// <summary>
        /// The id is recomputed on each access as a string hash of device name, wave number and
        /// round-trip local moment, so equal fields give equal ids.
        /// </summary>
        public int WaveId => (DeviceName + WaveNumber + Moment.ToString("O")).GetHashCode();
    }
}
