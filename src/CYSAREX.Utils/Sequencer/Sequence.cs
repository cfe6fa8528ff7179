/*
 * Sequence is an inclusive run of values from Start to End, serializable by both DataContract and
 * binary serializers; SequenceClear describes a gap as an offset to skip and a count to take.
 */
using System;
using System.Runtime.Serialization;

namespace CYSAREX.Utils.Sequencer
{
    [DataContract]
    [Serializable]
    public class Sequence
    {
        [DataMember]
        public long Start { get; set; }
        [DataMember]
        public long End { get; set; }
        public Sequence(long value)
        {
            Start = value;
            End = value;
        }

        /// <summary>
        /// Counts in steps of one: Start 5 and End 8 give 8 + 1 - 5 = 4.
        /// </summary>
        public long Rank()
        {
            return End + 1 - Start;
        }
    }

    public class SequenceClear
    {
        public long Skip { get; set; }
        public long Take { get; set; }
    }
}
