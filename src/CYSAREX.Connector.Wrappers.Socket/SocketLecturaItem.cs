/*
 * Gives the JSON shape of one read in numeric mode, where Chip holds the chip value parsed as a
 * long.
 */
namespace CYSAREX.Connector.Wrappers.Socket
{
    using System;

    public class SocketLecturaItem
    {
        public long Chip { get; set; }
        public DateTime Moment { get; set; }
        public string TimingPoint { get; set; }
        public int Type { get; set; }
        public int Antenna { get; set; }
        public string Source { get; set; }
    }
}
