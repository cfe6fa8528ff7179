/*
 * Summarises a device's status: batteries and temperatures keyed by string, network, RFID
 * antennas, LF loop state, operation mode, geolocation and GPS sync. The constructor fills every
 * sub-object, so callers can write into them without null checks; only Geolocation starts null.
 * The LF loop maps its status code to an alert flag and a language key through a private attribute
 * on each enum member, read by reflection each time Alert or TxStatusMessage is accessed.
 */
using CYSAREX.Connector.Models;
using CYSAREX.Utils.Multilang;
using System.Collections.Generic;
using System.Linq;

namespace CYSAREX.Connector.Providers.Device
{
    public class DeviceEntityStatusResume
    {
        /// <summary>
        /// Level and Charging are nullable, so an unknown value can be told apart from zero or
        /// false; Alert is independent of both.
        /// </summary>
        public class BatteryInfo
        {
            public int? Level { get; set; }
            public bool? Charging { get; set; }
            public bool Alert { get; set; }
        }

        public class TemperatureInfo
        {
            public int? Level { get; set; }
            public bool Alert { get; set; }
        }

        /// <summary>
        /// Level is nullable, while Tag always has a value, starting at Low.
        /// </summary>
        public class NetworkInfo
        {
            public enum NetworkLevelTags
            {
                Low = 0,
                Med = 1,
                High = 2
            }

            public int? Level { get; set; }
            public string Type { get; set; }
            public NetworkLevelTags Tag { get; set; }
        }

        public class RfidInfo
        {
            /// <summary>
            /// Holds one flag per antenna; the list starts empty and is not sized to any antenna
            /// count.
            /// </summary>
            public List<bool> Antennas { get; set; }

            public RfidInfo()
            {
                Antennas = new List<bool>();
            }
        }

        /// <summary>
        /// Status of the LF loop, with the alert flag and text derived from TxStatusCode rather
        /// than stored.
        /// </summary>
        public class LfLoopInfo
        {
            /// <summary>
            /// This attribute is private, so only this class reads the alert flag and language key
            /// attached to each status value.
            /// </summary>
            private class TsStatusValueAttribute : System.Attribute
            {
                public bool Alert { get; set; }
                public string LangKey { get; set; }
            }

            public enum TsStatusValues
            {
                [TsStatusValueAttribute(Alert = true, LangKey = "tsconnector.literal.tsrex.tsstatus.shutdown")]
                Shutdown = -1,
                [TsStatusValueAttribute(Alert = false, LangKey = "tsconnector.literal.tsrex.tsstatus.ok")]
                Ok = 0,
                [TsStatusValueAttribute(Alert = true, LangKey = "tsconnector.literal.tsrex.tsstatus.temperatureprewarning")]
                TemperaturePreWarning = 1,                              
                [TsStatusValueAttribute(Alert = true, LangKey = "tsconnector.literal.tsrex.tsstatus.overtemperature")]
                OverTemperature = 2,                                    
                [TsStatusValueAttribute(Alert = true, LangKey = "tsconnector.literal.tsrex.tsstatus.undervoltageatvd")]
                UnderVoltageAtVd = 4,                                   
                [TsStatusValueAttribute(Alert = true, LangKey = "tsconnector.literal.tsrex.tsstatus.undervoltageatvs")]
                UnderVoltageAtVs = 8,                                   
                [TsStatusValueAttribute(Alert = true, LangKey = "tsconnector.literal.tsrex.tsstatus.overcurrentonoutput1")]
                OverCurrentOnOutput1 = 10,                              
                [TsStatusValueAttribute(Alert = true, LangKey = "tsconnector.literal.tsrex.tsstatus.overcurrentonoutput2")]
                OverCurrentOnOutput2 = 20,                              
                [TsStatusValueAttribute(Alert = true, LangKey = "tsconnector.literal.tsrex.tsstatus.overcurrentonoutput3")]
                OverCurrentOnOutput3 = 40,
            }

            /// <summary>
            /// Recomputed on every access from the attribute on the current code's enum field.
            /// </summary>
            public bool Alert => ValueAttributes.Alert;

            /// <summary>
            /// Looks up the text for the current code's language key on every access.
            /// </summary>
            public string TxStatusMessage => MultilangHelper.GetValue(ValueAttributes.LangKey);

            public LfLoopInfo()
            {
                // A new loop reports Shutdown, so it shows an alert until a real status is set.
                TxStatusCode = TsStatusValues.Shutdown;
            }

            /// <summary>
            /// Enum.GetName returns null for a value that is not a named member, for example
            /// (TsStatusValues)3 or 12. The code then falls back to the Shutdown field, so such
            /// codes read as alert with the shutdown message. Every member carries the attribute,
            /// so SingleOrDefault finds exactly one.
            /// </summary>
            private TsStatusValueAttribute ValueAttributes =>
                typeof(TsStatusValues)
                    .GetField(System.Enum.GetName(typeof(TsStatusValues), TxStatusCode) ?? TsStatusValues.Shutdown.ToString())
                    .GetCustomAttributes(false)
                    .OfType<TsStatusValueAttribute>()
                    .SingleOrDefault();

            public TsStatusValues TxStatusCode { get; set; }
        }

        public enum TsRexOperationMode
        {
            Active = 0,
            Broadcast = 1
        }

        public Dictionary<string, BatteryInfo> Batteries { get; set; }
        public Dictionary<string, TemperatureInfo> Temperatures { get; set; }
        public NetworkInfo Network { get; set; }
        public RfidInfo Rfid { get; set; }
        public LfLoopInfo LfLoop { get; set; }

        /// <summary>
        /// Starts as Active in the constructor, which is also the enum's zero value.
        /// </summary>
        public TsRexOperationMode TsRexOperation { get; set; }

        public string Geolocation { get; set; }
        public bool GpsSync { get; set; }

        public DeviceEntityStatusResume()
        {
            // All collections and sub-objects are created up front, so properties are never null
            // right after construction.
            Batteries = new Dictionary<string, BatteryInfo>();
            Temperatures = new Dictionary<string, TemperatureInfo>();
            Network = new NetworkInfo();
            Rfid = new RfidInfo();
            LfLoop = new LfLoopInfo();
            TsRexOperation = TsRexOperationMode.Active;
        }
    }
}
