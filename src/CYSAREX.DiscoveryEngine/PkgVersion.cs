/*
 * Holds the package version as a compile-time string constant.
 */
namespace CYSAREX.DiscoveryEngine
{
    public class PkgVersion
    {
        public const string Version = "1.3.0";
    }
}
