/*
 * Writes default strings into a shared key-value store through ConfigHelper once, in the static
 * constructor, then reads them back on every property access and converts each string to the type
 * the caller needs. The runtime runs the constructor before any member is first used, so every
 * getter sees these values unless other code changes the store later. Nothing is cached: each read
 * queries ConfigHelper and parses again, so a bad value throws when it is read, not at startup.
 * Port and Version are plain properties held in this class, not in the store.
 */
using System;
using System.IO;
using CYSAREX.Utils.Config;

namespace CYSAREX.Connector.Parameters
{
    public static class TsConnectorParameters
    {
        static TsConnectorParameters()
        {
            // Readers get -1 and an empty string until some caller assigns these two properties;
            // neither value is ever read from the store.
            Port = -1;
            Version = string.Empty;

            ConfigHelper.SetConfigValue("connector.deployserver.url",           "https://storage.example/deploys/connector/release");
            ConfigHelper.SetConfigValue("connector.deployserver.name",          "TSConnector");

            // ConfigFolder passes this to Path.Combine, which adds a separator only when the base
            // lacks one, so the trailing backslash is not doubled.
            ConfigHelper.SetConfigValue("tsconnector.folder.base",              @"C:\TSCONNECTOR-DATA\");
            ConfigHelper.SetConfigValue("telrinex.server.url.connector",     "http://cloud-conn.example");

            // The limits are stored as strings and parsed on each read; the portable group below
            // has battery and network entries but no temperature entries.
            ConfigHelper.SetConfigValue("tsfirmware.reader.maximumtemperature", "65");
            ConfigHelper.SetConfigValue("tsfirmware.cpu.maximumtemperature",    "65");
            ConfigHelper.SetConfigValue("tsfirmware.battery.maximumtemperature","65");
            ConfigHelper.SetConfigValue("tsfirmware.battery.minimumlevel",      "10");

            ConfigHelper.SetConfigValue("devmode.enabled",                      "false");
            ConfigHelper.SetConfigValue("performancemetrics.enabled",           "true");

            ConfigHelper.SetConfigValue("tsportable.battery.minimumlevel", "15");
            ConfigHelper.SetConfigValue("tsportable.network.poorlevel",    "20");
            ConfigHelper.SetConfigValue("tsportable.network.goodlevel",    "80");

            ConfigHelper.SetConfigValue("tsrex.cpu.maximumtemperature",    "65");
            ConfigHelper.SetConfigValue("tsrex.battery.maximumtemperature","65");
            ConfigHelper.SetConfigValue("tsrex.battery.minimumlevel",      "10");

            ConfigHelper.SetConfigValue("task.display.interval",           "1000");

            ConfigHelper.SetConfigValue("ntp.primaryserver",               "0.pool.ntp.org");
            ConfigHelper.SetConfigValue("ntp.alternateserver",             "1.pool.ntp.org");

            // PingServers splits on commas alone and does not trim, so a space after a comma would
            // stay inside the next entry.
            ConfigHelper.SetConfigValue("ping.servers",                    "8.8.8.8,8.8.4.4");
        }

        #region NETWORK PROPERTIES
        public static string NtpPrimaryServer { get { return ConfigHelper.GetConfigValue("ntp.primaryserver"); } }
        public static string NtpAlternateServer { get { return ConfigHelper.GetConfigValue("ntp.alternateserver"); } }

        /// <summary>
        /// The value here splits into two entries; a trailing comma would add an empty third entry.
        /// </summary>
        public static string[] PingServers { get { return ConfigHelper.GetConfigValue("ping.servers").Split(','); } }
        #endregion
        /// <summary>
        /// Convert.ToBoolean accepts "true" or "false" in any letter case and throws
        /// FormatException for other text such as "yes".
        /// </summary>
        public static bool DevMode { get { return Convert.ToBoolean(ConfigHelper.GetConfigValue("devmode.enabled")); } }

        public static bool PerformanceMetricsEnabled { get { return Convert.ToBoolean(ConfigHelper.GetConfigValue("performancemetrics.enabled")); } }

        public static string DeployUri { get { return ConfigHelper.GetConfigValue("connector.deployserver.url"); } }
        public static string AppName  { get { return ConfigHelper.GetConfigValue("connector.deployserver.name"); } }

        /// <summary>
        /// Settable from anywhere, unlike the store-backed properties, which are read-only.
        /// </summary>
        public static int   Port      { get; set; }

        public static string Version {
            get; set; }
        public static string BaseFolder { get { return ConfigHelper.GetConfigValue("tsconnector.folder.base"); } }
        /// <summary>
        /// Built from BaseFolder on every access, so it follows any later change to the base folder
        /// key.
        /// </summary>
        public static string ConfigFolder { get { return Path.Combine(BaseFolder, "config"); } }

        public static string TsCloudUri { get { return ConfigHelper.GetConfigValue("telrinex.server.url.connector"); } }

        /// <summary>
        /// Double.Parse uses the current culture, so "65" reads the same everywhere, but a value
        /// like "65.5" depends on the culture's decimal separator.
        /// </summary>
        public static double TsFwAlertaTemperaturaLectorMax { get { return Double.Parse(ConfigHelper.GetConfigValue("tsfirmware.reader.maximumtemperature")); } }
        public static double TsFwAlertaTemperaturaCpuMax    { get { return Double.Parse(ConfigHelper.GetConfigValue("tsfirmware.cpu.maximumtemperature")); } }
        public static double TsFwAlertaTemperaturaBateriaMax { get { return Double.Parse(ConfigHelper.GetConfigValue("tsfirmware.battery.maximumtemperature")); } }

        /// <summary>
        /// Int32.Parse throws FormatException for "10.5" and OverflowException for values beyond
        /// the int range.
        /// </summary>
        public static int TsFwAlertaNivelaBateriaMin { get { return Int32.Parse(ConfigHelper.GetConfigValue("tsfirmware.battery.minimumlevel")); } }

        public static int TsPMinimumBatteryLevel { get { return Int32.Parse(ConfigHelper.GetConfigValue("tsportable.battery.minimumlevel")); } }
        public static int TsPMinimumPoorNetworkLevel { get { return Int32.Parse(ConfigHelper.GetConfigValue("tsportable.network.poorlevel")); } }
        public static int TsPMinimumGoodNetworkLevel { get { return Int32.Parse(ConfigHelper.GetConfigValue("tsportable.network.goodlevel")); } }

        public static double TsRexAlertaTemperaturaCpuMax { get { return Double.Parse(ConfigHelper.GetConfigValue("tsrex.cpu.maximumtemperature")); } }
        public static double TsRexAlertaTemperaturaBateriaMax { get { return Double.Parse(ConfigHelper.GetConfigValue("tsrex.battery.maximumtemperature")); } }

        public static int TsRexAlertaNivelaBateriaMin { get { return Int32.Parse(ConfigHelper.GetConfigValue("tsrex.battery.minimumlevel")); } }

        public static int DisplayTaskInterval { get { return Int32.Parse(ConfigHelper.GetConfigValue("task.display.interval")); } }

    }
}
