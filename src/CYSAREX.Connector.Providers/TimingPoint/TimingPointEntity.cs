/*
 * Describes a timing point with a fresh Guid, a source type and a name, and carries tag-read
 * statistics for it. The read total is kept in an int changed only through Interlocked, so
 * concurrent readers can add reads without a lock. The unique-read count comes from a sequence
 * manager instead of that counter.
 */
using System;
using Newtonsoft.Json;
using CYSAREX.Connector.Helpers.Json;
using CYSAREX.Connector.Helpers.Sequence;


namespace CYSAREX.Connector.Providers.TimingPoint
{
    public class TimingPointEntity
    {
        public enum TimingPointType
        {
            RaceTec = 0,
            Zenvovik = 1,
            Manual = 2
        }

        public class DeviceTagReadStats
        {
            /// <summary>
            /// This field is changed only through Interlocked, by AddTagRead and IncrementTagReads.
            /// </summary>
            private int _contador = 0;

            [JsonConverter(typeof(PrintableTimespanConverter))]
            public TimeSpan UltimaLectura => LastMoment.TimeOfDay;

            public int ContadorLecturas
            {
                get
                {
                    return _contador;
                }
            }

            /// <summary>
            /// The unique count is taken from the chip sequencer's rank and is independent of
            /// _contador.
            /// </summary>
            public int ContadorLecturasUnicas => (int)ChipsSequencer.GetTotalRank();

            internal CachedSequenceManager ChipsSequencer { get; set; }
            internal DateTime LastMoment { get; set; }

            public DeviceTagReadStats()
            {
                ChipsSequencer = new CachedSequenceManager();
            }

            internal void AddTagRead()
            {
                System.Threading.Interlocked.Increment(ref _contador);  
            }

            /// <summary>
            /// The add is atomic; a negative number lowers the total.
            /// </summary>
            internal void IncrementTagReads(int number)
            {
                System.Threading.Interlocked.Add(ref _contador, number);
            }
        }

        public Guid Id { get; }
        public TimingPointType Type { get; }
        public string Name { get; }
        public DeviceTagReadStats TagReadStatsInfo { get; }

        /// <summary>
        /// Each timing point gets its own lock object, created in the constructor.
        /// </summary>
        internal object Locker { get; set; }

        public TimingPointEntity(TimingPointType type, string name)
        {
            Locker = new object();
            // The id is new on every construction, so two points with the same type and name still
            // differ by Id.
            Id = Guid.NewGuid();
            Type = type;
            Name = name;
            TagReadStatsInfo = new DeviceTagReadStats();
        }
    }
}
