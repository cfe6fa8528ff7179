/*
 * Records received whole numbers as sorted, non-overlapping inclusive ranges and answers questions
 * about them. AddValue and ContainsValue work on the live list under _locker. The getters read
 * from a cache object under that object's own lock, and build any missing entry from the live list
 * under _locker. Every successful AddValue replaces the whole cache, so no getter can return stale
 * figures. The getters take the cache lock and then _locker, while AddValue takes only _locker, so
 * the two locks are never waited on in opposite order.
 */
using System.Collections.Generic;
using System.Linq;

namespace CYSAREX.Connector.Helpers.Sequence
{
    public class CachedSequenceManager
    {
        /// <summary>
        /// Kept sorted by Start with no overlaps or touching ranges; AddValue and ContainsValue
        /// stop scanning early on that basis.
        /// </summary>
        private readonly List<Sequence> _sequences;
        private readonly object _locker;
        private SequenceManagerCache _cache;

        /// <summary>
        /// A supplied list is used as the store itself, not copied, and must already be sorted and
        /// merged.
        /// </summary>
        public CachedSequenceManager(List<Sequence> sequences = null)
        {
            _sequences = sequences ?? new List<Sequence>();
            _locker = new object();
            _cache = new SequenceManagerCache();
        }

        public IReadOnlyList<Sequence> GetSequences()
        {
            lock (_cache.Locker)
            {
                return _cache.Sequences ?? (_cache.Sequences = GetSequencesInternal());
            }
        }

        private IReadOnlyList<Sequence> GetSequencesInternal()
        {
            lock (_locker)
            {
                // Each range is copied, so callers cannot change the stored ranges through the
                // result.
                return _sequences.Select(x => new Sequence(x.Start) { End = x.End }).ToList().AsReadOnly();
            }
        }

        public IReadOnlyList<long> GetSequencesRank()
        {
            lock (_cache.Locker)
            {
                return _cache.SequencesRank ?? (_cache.SequencesRank = GetSequencesRankInternal());
            }
        }

        private IReadOnlyList<long> GetSequencesRankInternal()
        {
            lock (_locker)
            {
                return _sequences.Select(x => x.Rank()).ToList().AsReadOnly();
            }
        }

        public long GetTotalRank()
        {
            lock (_cache.Locker)
            {
                // Reuses or fills the cached per-range sizes, so the sizes list is computed once
                // for both calls.
                return _cache.TotalRank ?? (_cache.TotalRank = (_cache.SequencesRank ?? (_cache.SequencesRank = GetSequencesRankInternal())).Sum()).Value;
            }
        }

        public IReadOnlyList<SequenceClear> GetSequenceClears()
        {
            lock (_cache.Locker)
            {
                return _cache.SequencesClear ?? (_cache.SequencesClear = GetSequenceClearsInternal());
            }
        }

        private IReadOnlyList<SequenceClear> GetSequenceClearsInternal()
        {
            lock (_locker)
            {
                var clears = new List<SequenceClear>();
                // No ranges, and likewise a single range, gives no gaps.
                if (_sequences.Count == 0)
                    return clears;

                for (var i = 1; i < _sequences.Count; i++)
                {
                    var previous = _sequences[i - 1];
                    var next = _sequences[i];

                    // For ranges 1–3 and 7–9 this gives Skip 3 and Take 3, meaning the values 4, 5
                    // and 6 are missing.
                    clears.Add(new SequenceClear
                    {
                        Skip = previous.End,
                        Take = next.Start - previous.End - 1
                    });
                }

                return clears.AsReadOnly();
            }
        }

        public IReadOnlyList<long> GetSequenceClearsRank()
        {
            lock (_cache.Locker)
            {
                return _cache.SequencesClearRank ?? (_cache.SequencesClearRank = (_cache.SequencesClear ?? (_cache.SequencesClear = GetSequenceClearsInternal())).Select(x => x.Take).ToList().AsReadOnly());
            }
        }

        public long GetTotalClearsRank()
        {
            lock (_cache.Locker)
            {
                // Builds the gaps, their sizes and the total in turn, filling each cache entry
                // that is still empty.
                return _cache.TotalClearsRank ?? (_cache.TotalClearsRank = (_cache.SequencesClearRank ?? (_cache.SequencesClearRank = (_cache.SequencesClear ?? (_cache.SequencesClear = GetSequenceClearsInternal())).Select(x => x.Take).ToList().AsReadOnly())).Sum()).Value;
            }
        }

        public bool AddValue(long value)
        {
            lock (_locker)
            {
                // Ends as the position of the last range starting at or below the value, or -1 if
                // the value lies before every range.
                var index = -1;

                for (var i = 0; i < _sequences.Count; i++)
                {
                    var sequence = _sequences[i];

                    if (sequence.Start > value)
                        break;

                    if (sequence.Start <= value && sequence.End >= value)
                        return false;

                    index = i;
                }

                // Cleared before any change, because every path from here changes the ranges.
                _cache = new SequenceManagerCache();
                if (index > -1)
                {
                    // The value directly follows the previous range, so that range grows; with 1–3
                    // and 5–7, adding 4 joins them into 1–7.
                    if (_sequences[index].End == value - 1)
                    {
                        if (index < _sequences.Count - 1 && _sequences[index + 1].Start == value + 1)
                        {
                            _sequences[index].End = _sequences[index + 1].End;
                            _sequences.RemoveAt(index + 1);
                        }
                        else
                        {
                            _sequences[index].End = value;
                        }

                        return true;
                    }
                }

                // The value directly precedes the next range, so that range's Start moves down by
                // one; with the value before every range, the next range is the first.
                if (index < _sequences.Count - 1 && _sequences[index + 1].Start == value + 1)
                {
                    _sequences[index + 1].Start = value;
                    return true;
                }

                // The value touches no range and becomes a new one-value range, inserted so the
                // list stays sorted.
                _sequences.Insert(index + 1, new Sequence(value));
                return true;
            }
        }

        public bool ContainsValue(long value)
        {
            lock (_locker)
            {
                foreach (var sequence in _sequences)
                {
                    if (sequence.Start > value)
                        break;

                    if (sequence.Start <= value && sequence.End >= value)
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Each entry stays null until first requested. Locker guards this instance only, and a new
        /// instance comes with each change.
        /// </summary>
        private class SequenceManagerCache
        {
            public IReadOnlyList<Sequence> Sequences { get; set; }
            public IReadOnlyList<SequenceClear> SequencesClear { get; set; }
            public IReadOnlyList<long> SequencesClearRank { get; set; }
            public IReadOnlyList<long> SequencesRank { get; set; }
            public long? TotalRank { get; set; }
            public long? TotalClearsRank { get; set; }
            public readonly object Locker = new object();
        }
    }
}
