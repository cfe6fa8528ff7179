/*
 * Gives the JSON shape of one read when alphanumeric export is on, keeping Chip as the raw string
 * so that non-numeric chips are also sent.
 */
using System;
namespace CYSAREX.Connector.Wrappers.Socket
{
    public class SocketLecturaAlphaChipItem
    {
        public string Chip { get; set; }
        public DateTime Moment { get; set; }
        public string TimingPoint { get; set; }
        public int Type { get; set; }
        public int Antenna { get; set; }
        public string Source { get; set; }

        public SocketLecturaAlphaChipItem()
        {
        }
    }
}
