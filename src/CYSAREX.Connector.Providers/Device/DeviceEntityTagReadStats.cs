/*
 * Tracks read counts for a device. The total combines the points sequencer's rank, a count of
 * rewind reads and a session offset, and the unique count comes from the chip sequencer.
 * NewSession resets the per-session parts while keeping the chip sequencer, so the unique count
 * spans sessions.
 */
using System;
using Newtonsoft.Json;
using CYSAREX.Connector.Helpers.Json;
using CYSAREX.Connector.Helpers.Sequence;

namespace CYSAREX.Connector.Providers.Device
{
    public class DeviceEntityTagReadStats
    {
        /// <summary>
        /// These fields are changed only through Interlocked, by AddRewindTag and NewSession.
        /// </summary>
        private int _rewinded = 0;
        private int _offsetted = 0;

        [JsonConverter(typeof(PrintableTimespanConverter))]
        public TimeSpan UltimaLectura => LastMoment.TimeOfDay;

        /// <summary>
        /// For example, a rank of 100, 5 rewinds and an offset of 20 give 125.
        /// </summary>
        public int ContadorLecturas => (int)PointsSequencer.GetTotalRank() + _rewinded + _offsetted;

        public int ContadorLecturasUnicas => (int) ChipsSequencer.GetTotalRank();

        internal CachedSequenceManager ChipsSequencer { get; set; }

        internal CachedSequenceManager PointsSequencer { get; set; }

        internal DateTime LastMoment { get; set; }

        public DeviceEntityTagReadStats()
        {
            ChipsSequencer = new CachedSequenceManager();
            PointsSequencer = new CachedSequenceManager();

        }

        /// <summary>
        /// Incrementa en uno el contador total de lecturas del tipo Rewind.
        /// </summary>
        /// <remarks>
        /// Cada vez que se recibe una lectura del tipo Rewind supone un incremento en
        /// el total de lecturas.
        /// </remarks>
        internal void AddRewindTag()
        {
            System.Threading.Interlocked.Increment(ref _rewinded);
        }

        /// <summary>
        /// Rewinds drop to 0, the offset becomes the starting total, and a new PointsSequencer
        /// replaces the old one. The chip sequencer is kept, so unique reads carry over between
        /// sessions.
        /// </summary>
        internal void NewSession(int offset)
        {
            System.Threading.Interlocked.Exchange(ref _rewinded, 0);
            System.Threading.Interlocked.Exchange(ref _offsetted, offset);
            PointsSequencer = new CachedSequenceManager();
        }
    }
}
