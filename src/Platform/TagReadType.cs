/*
 * The read types carried by a tag read's int ReadType: a chip read by an antenna, or a read
 * entered by hand at the device.
 */
namespace Platform
{
    public static class TagReadType
    {
        public const int Chip = 0;
        public const int Manual = 1;
    }
}
