/*
 * Checks that CachedSequenceManager keeps its ranges, their lengths and the gaps between them
 * current as each value arrives, whether values rise or fall, and that it refuses a value it
 * already holds.
 */
using System.Linq;
using CYSAREX.Connector.Helpers.Sequence;
using Xunit;

namespace CYSAREX.Connector.Tests.Utils
{
    public class CachedSequenceManagerTests
    {
        [Fact]
        public void KeepsRangesAndGapsUpToDateAfterEachValue()
        {
            var manager = new CachedSequenceManager();
            foreach (var value in new long[] { 1, 2, 3, 7, 8 })
                Assert.True(manager.AddValue(value));
            Assert.False(manager.AddValue(2));

            // 1 to 3 and 7 to 8 give ranges of 3 and 2, five values in all, and one gap that skips
            // 3 and takes 3, the values 4 to 6.
            Assert.Equal(new long[] { 3, 2 }, manager.GetSequencesRank());
            Assert.Equal(5, manager.GetTotalRank());
            Assert.Equal(new[] { (3L, 3L) }, manager.GetSequenceClears().Select(x => (x.Skip, x.Take)));

            Assert.True(manager.AddValue(5));
            // 5 splits that gap, giving ranges of 3, 1 and 2 and two gaps, 4 and 6.
            Assert.Equal(new long[] { 3, 1, 2 }, manager.GetSequencesRank());
            Assert.Equal(2, manager.GetTotalClearsRank());
            Assert.True(manager.ContainsValue(5));
            Assert.False(manager.ContainsValue(6));
        }

        [Fact]
        public void ValuesAddedDownwardsExtendTheFirstRange()
        {
            var manager = new CachedSequenceManager();
            foreach (var value in new long[] { 5, 4, 3 })
                Assert.True(manager.AddValue(value));

            Assert.Equal(new long[] { 3 }, manager.GetSequencesRank());
            // With 3 as the lowest value, nothing below it is reported as a gap.
            Assert.Empty(manager.GetSequenceClears());
        }
    }
}
