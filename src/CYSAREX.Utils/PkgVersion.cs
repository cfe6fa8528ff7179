/*
 * Holds the package version number as a compile-time constant.
 */
namespace CYSAREX.Utils
{
    internal class PkgVersion
    {
        public const string Version = "1.2.1";
    }
}
