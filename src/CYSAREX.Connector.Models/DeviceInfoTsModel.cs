/*
 * Describes one timing device through an identifier, its configured name, a type from DeviceType
 * and a string-keyed payload of extra details. Everything is set once in the constructor and then
 * only read.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace CYSAREX.Connector.Models
{
    /// <summary>
    /// Class meant to provide info about one TS hardware device installed in the system
    /// </summary>
    public class DeviceInfoTsModel
    {
        /// <summary>
        /// Unique identification of the device in the system
        /// </summary>
        [JsonProperty]
        public Guid? UniqueId { get; }

        /// <summary>
        /// Name of the device, configured in the config tool
        /// </summary>
        [JsonProperty]
        public string Name { get; }

        /// <summary>
        /// General device type
        /// </summary>
        [JsonProperty]
        public DeviceType Type { get; }

        /// <summary>
        /// Payload containing additional info about the device. By now the keys are:
        ///
        /// - Vendor: Name of the device's manufacturer
        /// - SerialNumber: Device's serial number
        /// - FirmwareVersion: Firmware's version
        /// </summary>
        [JsonProperty]
        public Dictionary<string,string> Payload { get; }

        /// <summary>
        /// The id parameter is a non-nullable Guid, so UniqueId is never null on an instance built
        /// here. The payload dictionary is stored as the same instance, not copied.
        /// </summary>
        public DeviceInfoTsModel(Guid uniqueId, string name, DeviceType deviceType, Dictionary<string, string> payload)
        {
            UniqueId = uniqueId;
            Name = name;
            Type = deviceType;
            Payload = payload;
        }

        /// <summary>
        /// Members carry explicit numbers, which Newtonsoft.Json writes by default, so renumbering
        /// would change the meaning of data already exchanged.
        /// </summary>
        public enum DeviceType
        {
            TsOne = 1,
            TsTwo = 2,
            TsPortable = 10,
            TsRex = 20,
            TsMobileRex = 30,
            External = 50
        }

    }

}
