/*
 * Collects a device's status report as a read-only map from a name to a StatusItem, where each
 * item pairs a StatusDeclaredType tag with the value serialized to a JSON string. The Add methods
 * wrap or serialize a value, then go through UpdateStatus, which copies the current map, inserts
 * into the copy and swaps the copy in as Status. The Get methods look up the key and deserialize
 * the string as the type that matches that getter. Storing values as strings gives every item the
 * same shape, whatever kind of value it holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace CYSAREX.Connector.Models
{
    /// <summary>
    /// This class is meant to provide the status report of one device
    /// </summary>
    public class StatusResumeTsModel
    {
        /// <summary>
        /// The private setter exists so UpdateStatus can replace the map; outside callers see only
        /// the read-only view.
        /// </summary>
        [JsonProperty]
        public IReadOnlyDictionary<string, StatusItem> Status { get; private set; }
        
        /// <summary>
        /// Moment in which this status had been created
        /// </summary>
        [JsonProperty]
        public DateTime? Moment { get; }

        /// <summary>
        /// Status starts as the caller's dictionary instance. The Add methods never modify that
        /// instance but replace it with a copy. A null map makes the first Add throw
        /// ArgumentNullException from ToDictionary.
        /// </summary>
        public StatusResumeTsModel(Dictionary<string, StatusItem> status, DateTime moment)
        {
            Status = status;
            Moment = moment;
        }

        /// <summary>
        /// Both helpers use Newtonsoft.Json default settings, so the shape written by an Add method
        /// is exactly what the matching Get method expects to read.
        /// </summary>
        private static string ToJson<T>(T content)
        {
            return JsonConvert.SerializeObject(content);
        }

        private static T FromJson<T> (string content)
        {
            return JsonConvert.DeserializeObject<T>(content);
        }


        private void UpdateStatus(Action<Dictionary<string, StatusItem>> action)
        {
            // The copy is made first, so if the action throws, for example on a duplicate key,
            // Status is left exactly as it was.
            var newDictionary = Status.ToDictionary(x => x.Key, y => y.Value);
            action(newDictionary);
            Status = newDictionary;
        }

        /// <summary>
        /// Class expected to parse all the possible read status.
        /// </summary>
        public abstract class StatusType<T>
        {
            /// <summary>
            /// The scalar wrappers serialize through this property. For example, AddNumericStatus
            /// with 42 stores the string {"Value":42}, and GetNumericStatus reads 42 back from it.
            /// </summary>
            public T Value { get; set; }
        }

        /// <summary>
        /// This class contains only a <see cref="int"/> value representing some status on the device
        /// </summary>
        public class NumericStatusType : StatusType<int>
        {
        }

        public class BooleanStatusType : StatusType<bool>
        {
        }

        public class StringStatusType : StatusType<string>
        {
        }

        /// <summary>
        /// Class expected to represent the status of a group of rfid antennas. The key of the dictionary is the <see cref="int"/>
        /// representing the index of the antenna. The value is a <see cref="bool"/> that represent the activeness of the antenna
        /// being true a active state and false an inactive state.
        /// </summary>
        public class RfidAntennaStatusType : Dictionary<int, bool>
        {

        }

        /// <summary>
        /// Class expected to represent the battery status of the device
        /// </summary>
        public class BatteryStatusType
        {
            /// <summary>
            /// Battery values are serialized directly, so a level of 80 while charging is stored as
            /// {"Level":80,"Charging":true}.
            /// </summary>
            public int Level { get; set; }
            public bool Charging { get; set; }
        }

        public class StatusItem
        {
            /// <summary>
            /// This is set only from the constructor's non-nullable argument, so it holds a value
            /// on every instance built through that constructor.
            /// </summary>
            [JsonProperty]
            public StatusDeclaredType? StatusType { get; }

            [JsonProperty]
            public string StatusValue { get; }

            public StatusItem(StatusDeclaredType type, string value)
            {
                this.StatusType = type;
                StatusValue = value;
            }
        }

        /// <summary>
        /// Enum used to allow for multiple value reading.
        /// </summary>
        public enum StatusDeclaredType
        {
            Numeric = 0,
            Boolean = 1,
            String = 2,

            RfidAntenna = 50,

            Battery = 51
        }

        public void AddNumericStatus(string key, int value)
        {
            UpdateStatus(x =>
            {
                // Dictionary.Add throws ArgumentException for a key already present, so no Add
                // method overwrites an existing status.
                x.Add(key, new StatusItem(StatusDeclaredType.Numeric, ToJson(new NumericStatusType {Value = value})));
            });
        }

        /// <summary>
        /// Obtains from the status list the numeric value related to a key
        /// </summary>
        /// <param name="key">Key of the numeric status searched</param>
        public int GetNumericStatus(string key)
        {
            // A missing key throws KeyNotFoundException. StatusType is not checked, so the caller
            // must use the getter that matches the Add method used for that key.
            return FromJson<NumericStatusType>(Status[key].StatusValue).Value;
        }

        public void AddBooleanStatus(string key, bool value)
        {
            UpdateStatus(x =>
            {
                x.Add(key, new StatusItem(StatusDeclaredType.Boolean, ToJson(new BooleanStatusType { Value = value })));
            });
        }

        /// <summary>
        /// Obtains from the status list the boolean value related to a key
        /// </summary>
        /// <param name="key">Key of the boolean status searched</param>
        public bool GetBooleanStatus(string key)
        {
            return FromJson<BooleanStatusType>(Status[key].StatusValue).Value;
        }

        public void AddStringStatus(string key, string value)
        {
            UpdateStatus(x =>
            {
                x.Add(key, new StatusItem(StatusDeclaredType.String, ToJson(new StringStatusType { Value = value })));
            });
        }

        /// <summary>
        /// Obtains from the status list the string value related to a key
        /// </summary>
        /// <param name="key">Key of the string status searched</param>
        public string GetStringStatus(string key)
        {
            return FromJson<StringStatusType>(Status[key].StatusValue).Value;
        }

        public void AddRfidAntennaStatus(string key, RfidAntennaStatusType value)
        {
            UpdateStatus(x =>
            {
                // Antenna maps are serialized directly, without a wrapper. With antenna 1 active
                // and antenna 2 inactive, the string is {"1":true,"2":false}, since JSON object
                // keys are strings.
                x.Add(key, new StatusItem(StatusDeclaredType.RfidAntenna, ToJson(value)));
            });
        }

        /// <summary>
        /// Obtains from the status list the RfidAntennaStatus value related to a key
        /// </summary>
        /// <param name="key">Key of the RfidAntennaStatus searched</param>
        public RfidAntennaStatusType GetRfidAntennaStatus(string key)
        {
            // The string is parsed straight into the dictionary subclass, reversing the direct
            // serialization in AddRfidAntennaStatus.
            return FromJson<RfidAntennaStatusType>(Status[key].StatusValue);
        }

        /// <summary>
        /// Adds to this <see cref="StatusResumeTsModel"/> one battery state
        /// </summary>
        /// <param name="key">Name of the battery identificator</param>
        /// <param name="value">State of battery saved</param>
        public void AddBatteryStatus(string key, BatteryStatusType value)
        {
            UpdateStatus(x =>
            {
                x.Add(key, new StatusItem(StatusDeclaredType.Battery, ToJson(value)));
            });
        }

        /// <summary>
        /// Obtains from the status list the battery value related to a key
        /// </summary>
        /// <param name="key">Key of the battery searched</param>
        public BatteryStatusType GetBatteryStatus(string key)
        {
            return FromJson<BatteryStatusType>(Status[key].StatusValue);
        }
    }
}
