/*
 * Exposes the package version as a compile-time constant string.
 */
using System;

namespace CYSAREX.Azure
{
    class PkgVersion
    {
        public const string Version = "1.9.2";
    }
}
