/*
 * Detects the operating system once and answers simple is-this-platform questions. GetPlataform
 * uses None as the not-yet-detected marker, stores the first successful match in the cached field
 * and returns it afterwards; the three Is methods only compare against that result.
 */
using System;
using System.Runtime.InteropServices;

namespace CYSAREX.Utils.Multiplatform
{
    public enum Plataform
    {
        None,
        Windows,
        Linux,
        Mac
    }
    public static class PlataformHelper
    {
        private static Plataform _PLATAFORM;

        private static Plataform GetPlataform()
        {
            // If no branch matches, the field stays None, detection runs again on each call and
            // all three Is methods return false.
            if (_PLATAFORM == Plataform.None)
            {
                if (Environment.OSVersion.Platform == PlatformID.Win32NT || Environment.OSVersion.Platform == PlatformID.Win32Windows || Environment.OSVersion.Platform == PlatformID.Win32S || Environment.OSVersion.Platform == PlatformID.WinCE)
                {
                    _PLATAFORM = Plataform.Windows;
                }
                else if (Environment.OSVersion.Platform == PlatformID.MacOSX || RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
                {
                    _PLATAFORM = Plataform.Mac;
                }
                else if (Environment.OSVersion.Platform == PlatformID.Unix)
                {
                    // Any other system reported as Unix, not only Linux, lands here.
                    _PLATAFORM = Plataform.Linux;
                }
            }


            return _PLATAFORM;
        }

        public static bool IsWindows()
        {
            if (GetPlataform() != Plataform.Windows)
            {
                return false;
            }

            return true;
        }

        public static bool IsMac()
        {
            if (GetPlataform() != Plataform.Mac)
            {
                return false;
            }

            return true;
        }

        public static bool IsLinux()
        {
            if (GetPlataform() != Plataform.Linux)
            {
                return false;
            }

            return true;
        }
    }
}
