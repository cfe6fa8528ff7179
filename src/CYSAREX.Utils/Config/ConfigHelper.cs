/*
 * Holds configuration values in two dictionaries: one filled once from the application's
 * appSettings by the static constructor, the other filled at run time through SetConfigValue.
 * Reads look in the appSettings copy first, so a runtime value for the same key stays hidden
 * unless it was set with force, which drops the appSettings entry. The MultiPlataform variants add
 * a .win or .unix suffix to the key on Windows or Linux and use the bare key on any other
 * platform.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using CYSAREX.Utils.Multiplatform;

namespace CYSAREX.Utils.Config
{
    public static class ConfigHelper
    {
        /// <summary>
        /// Values set at run time; starts empty.
        /// </summary>
        private static readonly Dictionary<string, string> ClavesConfiguracion;
        /// <summary>
        /// Snapshot of appSettings taken when the class is first used; it is not read again
        /// afterwards.
        /// </summary>
        private static readonly Dictionary<string, string> InicioConfiguracion;

        static ConfigHelper()
        {
            ClavesConfiguracion = new Dictionary<string, string>();
            InicioConfiguracion = new Dictionary<string, string>();
            var keys = ConfigurationManager.AppSettings.AllKeys.ToList();
            keys.ForEach(x =>
            {
                InicioConfiguracion[x] = ConfigurationManager.AppSettings.Get(x);
            });
        }

        /// <summary>
        /// Returns the live dictionary, not a copy, so changes made by the caller alter what
        /// GetConfigValue finds.
        /// </summary>
        public static Dictionary<string, string> GetConfigValues()
        {
            return ClavesConfiguracion;
        }

        public static Dictionary<string, string> GetInitialValues()
        {
            return InicioConfiguracion;
        }

        /// <summary>
        /// A key found in neither dictionary yields an empty string rather than null.
        /// </summary>
        public static string GetConfigValue(string key)
        {
            var result = string.Empty;
            if (InicioConfiguracion.ContainsKey(key))
            {
                result = InicioConfiguracion[key];
            }
            else if (ClavesConfiguracion.ContainsKey(key))
            {
                result = ClavesConfiguracion[key];
            }
            return result;
        }

        /// <summary>
        /// For the key path this reads path.win on Windows, path.unix on Linux and path on Mac.
        /// </summary>
        public static string GetConfigValueMultiPlataform(string key)
        {
            if (PlataformHelper.IsWindows())
            {
                return GetConfigValue($"{key}.win");
            }
            else if (PlataformHelper.IsLinux())
            {
                return GetConfigValue($"{key}.unix");
            }
            else
            {
                return GetConfigValue(key);
            }
        }

        /// <summary>
        /// Without force, a key that also exists in appSettings keeps returning the appSettings
        /// value from GetConfigValue, although this value is still stored.
        /// </summary>
        public static void SetConfigValue(string key, string value, bool force = false)
        {
            if (force)
            {
                InicioConfiguracion.Remove(key);
            }
            ClavesConfiguracion[key] = value;
        }

        public static void SetConfigValueMultiPlataform(string key, string value, bool force = false)
        {
            if (PlataformHelper.IsWindows())
            {
                SetConfigValue($"{key}.win", value, force);
            }
            else if (PlataformHelper.IsLinux())
            {
                SetConfigValue($"{key}.unix", value, force);
            }
            else
            {
                SetConfigValue(key, value, force);
            }
        }
    }
}
