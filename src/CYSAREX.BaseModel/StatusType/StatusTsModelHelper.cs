/*
 * Reads and writes typed entries in the Status map of a StatusResumeTsModel. Each Add method
 * serializes the value to JSON, wrapping it where needed, and records its declared type. Each Is
 * method checks that type, each Get method parses the JSON back, and each GetAll method filters
 * the map by type and parses every match. Entries of all types share one key space.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CYSAREX.BaseModel.StatusType
{
    #region SPECIFIC STATUS TYPES
    public static class StatusTsModelHelper
    {
        // ----------------------------------------------------------------
        // NUMERICS status
        // ----------------------------------------------------------------
        public static bool IsNumericStatus(this StatusItem statusItem)
        {
            // Only the declared type is checked; the JSON text is not inspected.
            return statusItem.StatusType == StatusDeclaredType.Numeric;
        }

        public static int GetNumericStatus(this StatusItem statusItem)
        {
            // Parses the {"Value":n} wrapper written by AddNumericStatus and returns n, so
            // StatusValue must be in that form.
            return FromJson<NumericStatusType>(statusItem.StatusValue).Value;
        }

        public static Dictionary<string, int> GetAllNumericStatus(this StatusResumeTsModel statusResume)
        {
            // Filters by declared type before parsing, so entries of other types are skipped
            // rather than misread, and an empty map gives an empty result. For example, keys a
            // (Numeric 5) and b (Boolean true) give {a: 5}.
            return statusResume.Status.Where(x => x.Value.IsNumericStatus()).ToDictionary(x => x.Key, x => x.Value.GetNumericStatus());
        }

        public static void AddNumericStatus(this StatusResumeTsModel statusResume, string key, int value)
        {
            // Dictionary.Add throws ArgumentException if the key already exists, whatever the type
            // of the existing entry; values are never replaced.
            statusResume.Status.Add(key, new StatusItem
            {
                StatusType = StatusDeclaredType.Numeric,
                StatusValue = ToJson(new NumericStatusType { Value = value })
            });
        }

        // ----------------------------------------------------------------
        // BOOLEAN status
        // ----------------------------------------------------------------
        public static bool IsBooleanStatus(this StatusItem statusItem)
        {
            return statusItem.StatusType == StatusDeclaredType.Boolean;
        }

        public static bool GetBooleanStatus(this StatusItem statusItem)
        {
            // Parses the {"Value":flag} wrapper written by AddBooleanStatus.
            return FromJson<BooleanStatusType>(statusItem.StatusValue).Value;
        }

        public static Dictionary<string, bool> GetAllBooleanStatus(this StatusResumeTsModel statusResume)
        {
            // Follows the same filter-then-parse path as the numeric version, keeping only Boolean
            // entries.
            return statusResume.Status.Where(x => x.Value.IsBooleanStatus()).ToDictionary(x => x.Key, x => x.Value.GetBooleanStatus());
        }

        public static void AddBooleanStatus(this StatusResumeTsModel statusResume, string key, bool value)
        {
            // A duplicate key throws here too, even if the earlier entry was numeric or string.
            statusResume.Status.Add(key, new StatusItem
            {
                StatusType = StatusDeclaredType.Boolean,
                StatusValue = ToJson(new BooleanStatusType { Value = value })
            });
        }

        // ----------------------------------------------------------------
        // STRING status
        // ----------------------------------------------------------------
        public static bool IsStringStatus(this StatusItem statusItem)
        {
            return statusItem.StatusType == StatusDeclaredType.String;
        }

        public static string GetStringStatus(this StatusItem statusItem)
        {
            // Parses the {"Value":text} wrapper; a null value round-trips as null.
            return FromJson<StringStatusType>(statusItem.StatusValue).Value;
        }

        public static Dictionary<string, string> GetAllStringStatus(this StatusResumeTsModel statusResume)
        {
            // Keeps only String entries and returns their unwrapped text.
            return statusResume.Status.Where(x => x.Value.IsStringStatus()).ToDictionary(x => x.Key, x => x.Value.GetStringStatus());
        }

        public static void AddStringStatus(this StatusResumeTsModel statusResume, string key, string value)
        {
            // The string is wrapped, so abc is stored as {"Value":"abc"}; duplicate keys throw.
            statusResume.Status.Add(key, new StatusItem
            {
                StatusType = StatusDeclaredType.String,
                StatusValue = ToJson(new StringStatusType { Value = value })
            });
        }

        // ----------------------------------------------------------------
        // RFID ANTENNA status
        // ----------------------------------------------------------------
        public static bool IsRfidAntennaStatus(this StatusItem statusItem)
        {
            return statusItem.StatusType == StatusDeclaredType.RfidAntenna;
        }

        public static RfidAntennaStatusType GetRfidAntennaStatus(this StatusItem statusItem)
        {
            // Antenna and battery values are stored as their type's own JSON with no Value
            // wrapper, so the whole object comes back.
            return FromJson<RfidAntennaStatusType>(statusItem.StatusValue);
        }

        public static Dictionary<string, RfidAntennaStatusType> GetAllRfidAntennaStatus(this StatusResumeTsModel statusResume)
        {
            // Each matching entry is parsed into a separate antenna map.
            return statusResume.Status.Where(x => x.Value.IsRfidAntennaStatus()).ToDictionary(x => x.Key, x => x.Value.GetRfidAntennaStatus());
        }

        public static void AddRfidAntennaStatus(this StatusResumeTsModel statusResume, string key, RfidAntennaStatusType value)
        {
            // The antenna map is serialized as a JSON object; for example, ports 1 and 2 become
            // {"1":true,"2":false}.
            statusResume.Status.Add(key, new StatusItem
            {
                StatusType = StatusDeclaredType.RfidAntenna,
                StatusValue = ToJson(value)
            });
        }

        // ----------------------------------------------------------------
        // BATTERY status
        // ----------------------------------------------------------------
        public static bool IsBatteryStatus(this StatusItem statusItem)
        {
            return statusItem.StatusType == StatusDeclaredType.Battery;
        }

        public static BatteryStatusType GetBatteryStatus(this StatusItem statusItem)
        {
            // Returns a new BatteryStatusType holding the level and charging flag from the stored
            // JSON.
            return FromJson<BatteryStatusType>(statusItem.StatusValue);
        }

        public static Dictionary<string, BatteryStatusType> GetAllBatteryStatus(this StatusResumeTsModel statusResume)
        {
            // Keeps only Battery entries and parses each into its own object.
            return statusResume.Status.Where(x => x.Value.IsBatteryStatus()).ToDictionary(x => x.Key, x => x.Value.GetBatteryStatus());
        }

        public static void AddBatteryStatus(this StatusResumeTsModel statusResume, string key, BatteryStatusType value)
        {
            // Stored as, for example, {"Level":80,"Charging":false}; a duplicate key throws
            // ArgumentException.
            statusResume.Status.Add(key, new StatusItem
            {
                StatusType = StatusDeclaredType.Battery,
                StatusValue = ToJson(value)
            });
        }



        /// <summary>
        /// Plain Json.NET calls with no settings passed, shared by every Add and Get so both sides
        /// use the same format.
        /// </summary>
        private static string ToJson<T>(T content)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(content);
        }

        private static T FromJson<T>(string content)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(content);
        }
    }
    #endregion // SPECIFIC STATUS TYPES

}
