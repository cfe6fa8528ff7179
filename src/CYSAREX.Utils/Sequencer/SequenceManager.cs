/*
 * Records a set of long values compactly as a list of runs kept sorted by Start, where
 * neighbouring values in a run differ by the interval. AddValue ignores values already covered,
 * extends a run the value borders or inserts a new single-value run, then Reorder merges runs that
 * now meet. Lookups and changes lock one shared object; the lock is re-entrant, so the internal
 * helpers can take it again when called from AddValue. Readers get copies or derived numbers such
 * as ranks and the gaps between runs.
 */
using System.Collections.Generic;
using System.Linq;

namespace CYSAREX.Utils.Sequencer
{
    public class SequenceManager
    {
        /// <summary>
        /// Kept ordered by Start and free of touching runs by CreateSequence and Reorder; a list
        /// passed to the constructor is used as it is, not copied.
        /// </summary>
        private readonly List<Sequence> _sequences;
        private readonly object _locker;
        /// <summary>
        /// Step between neighbouring values; 1 by default.
        /// </summary>
        private readonly long _interval;

        public SequenceManager(long interval = 1, List<Sequence> sequences = null)
        {
            _sequences = sequences ?? new List<Sequence>();
            _locker = new object();
            _interval = interval;
        }

        /// <summary>
        /// Returns new Sequence objects, so changing them leaves the managed runs untouched;
        /// Reorder relies on this when it edits the copies.
        /// </summary>
        public List<Sequence> GetSequencesAsReadOnly()
        {
            lock (_locker)
            {
                return _sequences.Select(x => new Sequence(x.Start) { End = x.End }).ToList();
            }
        }

        public List<long> GetSequencesRank()
        {
            var result = new List<long>();
            lock (_locker)
            {
                result = _sequences.Select(x => x.Rank()).ToList();
            }
            return result;
        }

        /// <summary>
        /// With interval 1 and runs 4..6 and 10..12 this gives Skip 0 Take 3 for the values 1 to 3,
        /// then Skip 6 Take 3 for 7 to 9.
        /// </summary>
        public List<SequenceClear> GetSequenceClears()
        {
            var result = new List<SequenceClear>();
            if (_sequences.Count == 0)
            {
                return result;
            }

            lock (_locker)
            {

                // primeiro sequenciador
                if (_sequences[0].Start > _interval)
                {
                    // The gap before the first run is reported only when that run starts above the
                    // interval.
                    result.Add(new SequenceClear { Skip = 0, Take = _sequences[0].Start - _interval });
                }
                for (var i = 1; i < _sequences.Count; i++)
                {
                    var seqPrev = _sequences[i - 1];
                    var seq = _sequences[i];
                    // Take is the distance from the previous End to this Start minus one interval.
                    result.Add(new SequenceClear { Skip = seqPrev.End, Take = seq.Start - seqPrev.End - _interval });
                }
            }

            return result;
        }

        /// <summary>
        /// Sum of run sizes from Rank, so runs 4..6 and 10..12 give 6.
        /// </summary>
        public long GetTotalRank()
        {
            return GetSequencesRank().Sum();
        }

        /// <summary>
        /// With interval 1, runs 1..3 and 5..6 and the value 4: the first run ends at 3, so it
        /// becomes 1..4, and Reorder then joins it with 5..6 into 1..6.
        /// </summary>
        public void AddValue(long value)
        {
            lock (_locker)
            {
                // não adiciona já existe
                if (SearchSequenceWithValue(value) != null)
                {
                    return;
                }

                // FirstOrDefault picks the earliest run whose Start or End is one interval away,
                // so when two runs border the value only the first is extended here.
                var sequence = SearchSequenceWithInterval(value);
                if (sequence == null)
                {
                    CreateSequence(value);
                }
                else
                {
                    AddValueToSequence(sequence, value);
                }

                Reorder();
            }
        }

        public bool ContainsValue(long value)
        {
            return SearchSequenceWithValue(value) != null;
        }

        internal Sequence SearchSequenceWithValue(long value)
        {
            Sequence result;
            lock (_locker)
            {
                // Membership is inclusive at both ends and ignores the interval, so any value
                // between Start and End counts.
                result = _sequences.FirstOrDefault(x => x.Start <= value && x.End >= value);
            }
            return result;
        }

        internal Sequence SearchSequenceWithInterval(long value)
        {
            Sequence result;
            lock (_locker)
            {
                result = _sequences.FirstOrDefault(x => x.Start == value + _interval || x.End == value - _interval);
            }
            return result;
        }

        internal void AddValueToSequence(Sequence sequence, long value)
        {
            lock (_locker)
            {
                // The Start side is checked first, and only one end moves per call.
                if (sequence.Start == value + _interval)
                {
                    sequence.Start = value;
                }
                else if (sequence.End == value - _interval)
                {
                    sequence.End = value;
                }
            }
        }

        internal void CreateSequence(long value)
        {
            lock (_locker)
            {
                // Inserting before the first run with a larger Start keeps the list sorted; -1
                // means there is none and the run goes last.
                var index = _sequences.FindIndex(x => x.Start > value);
                _sequences.Insert(index == -1 ? _sequences.Count : index, new Sequence(value));
            }
        }

        internal void Reorder()
        {
            lock (_locker)
            {
                var result = new List<Sequence>();
                GetSequencesAsReadOnly().ForEach(item =>
                {
                    if (result.Count == 0)
                    {
                        result.Add(item);
                    }
                    else
                    {
                        var previus = result.Last();
                        // Runs merge only when the next Start is exactly one interval after the
                        // previous End; previus is a copy from GetSequencesAsReadOnly, so its End
                        // can be changed before the list is replaced.
                        if (item.Start - _interval == previus.End)
                        {
                            previus.End = item.End;
                        }
                        else
                        {
                            result.Add(item);
                        }
                    }
                });

                // The stored runs are replaced only after the merged list is complete.
                _sequences.Clear();
                _sequences.AddRange(result);
            }
        }
    }
}
