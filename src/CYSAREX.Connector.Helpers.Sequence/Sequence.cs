/*
 * Defines an inclusive range of whole numbers that caches its count until an end changes, and a
 * gap record that names the value before the gap and how many values are missing.
 */
namespace CYSAREX.Connector.Helpers.Sequence
{
    public class Sequence
    {
        private long _start;
        private long _end;

        public long Start
        {
            get { return _start; }
            set
            {
                // Clears the cached count so that the next Rank call recomputes it.
                _rank = null;
                _start = value;
            }
        }

        public long End
        {
            get { return _end; }
            set
            {
                _rank = null;
                _end = value;
            }
        }

        public Sequence(long value)
        {
            Start = value;
            End = value;
        }

        private long? _rank;

        public long Rank()
        {
            if (!_rank.HasValue)
                _rank = End + 1 - Start;

            return _rank.Value;
        }
    }

    public class SequenceClear
    {
        public long Skip { get; set; }
        public long Take { get; set; }
    }
}
