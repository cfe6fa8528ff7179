/*
 * Describes a device by unique id, name, kind and free-form payload; the constructor creates an
 * empty payload map.
 */
using System;
using System.Collections.Generic;

namespace CYSAREX.BaseModel
{
    public class DeviceInfoTsModel : BaseTsModel<DeviceInfoTsModel>
    {
        public Guid UniqueId { get; set; }
        public string Name { get; set; }
        public DeviceType Type { get; set; }

        public enum DeviceType
        {
            /// <summary>
            /// These explicit numbers are the values written to JSON for the device kind.
            /// </summary>
            TsOne = 1,
            TsTwo = 2,
            TsPortable = 10,
            TsRex = 20,
            TsMobileRex = 30,
            External = 50,
        }
        public Dictionary<string, string> Payload { get; set; }

        public DeviceInfoTsModel() { Payload = new Dictionary<string, string>(); }
    }
}
