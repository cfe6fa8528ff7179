/*
 * One discovered device: its timing point, name, id, type and IP address, with the time it was
 * last checked and whether it is valid.
 */
using System;
using CYSAREX.Connector.Models;

namespace CYSAREX.Connector.Providers.Discovery
{
    public class DiscoveryEntity
    {
        public string TimingPointName { get; set; }
        public string TsName { get; set; }
        public Guid TsId { get; set; }
        public DeviceInfoTsModel.DeviceType TsType { get; set; }
        public string IpAddress { get; set; }
        public DateTime LastCheck { get; set; }
        public bool Valid { get; set; }
    }
}
