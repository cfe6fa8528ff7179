/*
 * Holds the package version string, visible only inside this assembly.
 */
namespace CYSAREX.BaseModel
{
    internal static class PkgVersion
    {
        public const string Version = "1.7.2";
    }
}
