/*
 * Records one rewind run: its start, its end with an Ok or Fail cause, the filter it used, and
 * total and processed read counters incremented atomically.
 */
using System;

namespace CYSAREX.Connector.Providers.Device
{
    public class DeviceEntityRewindData
    {
        public enum RewindEndCause
        {
            Ok = 0,
            Fail = 1
        }

        public DateTime? RewindStart { get; private set; }
        public DateTime? RewindEnd { get; private set; }
        public RewindEndCause EndCause { get; private set; }
        public DeviceEntityRewindFilter Filter { get; private set; }
        /// <summary>
        /// Public fields rather than properties, because Interlocked needs them passed by ref.
        /// </summary>
        public int ContadorLecturasTotal = 0;
        public int ContadorLecturasProcesadas = 0;

        public void IncrementTotalCounter()
        {
            System.Threading.Interlocked.Increment(ref ContadorLecturasTotal);
        }

        public void IncrementProcessedCounter()
        {
            System.Threading.Interlocked.Increment(ref ContadorLecturasProcesadas);
        }

        /// <summary>
        /// Each Add method overwrites any earlier value rather than appending.
        /// </summary>
        public void AddRewindStart(DateTime startMoment)
        {
            RewindStart = startMoment;
        }

        /// <summary>
        /// Passes offset before from and to, so the argument order differs from this method's
        /// parameters.
        /// </summary>
        public void AddFilter(Guid selectedTimingPointId, DateTime? from, DateTime? to, int offset)
        {
            Filter = new DeviceEntityRewindFilter(selectedTimingPointId, offset, from, to);
        }

        /// <summary>
        /// EndCause reads Ok before this is called; check RewindEnd.HasValue to know whether the
        /// run ended.
        /// </summary>
        public void AddRewindEnd(DateTime endMoment, RewindEndCause cause)
        {
            RewindEnd = endMoment;
            EndCause = cause;
        }
    }
}
