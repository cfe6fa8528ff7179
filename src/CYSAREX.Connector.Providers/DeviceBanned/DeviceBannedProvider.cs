/*
 * Stores banned devices in banned-history.data as a JSON map from string key to ban lists; an
 * unreadable file resets to an empty map.
 */
using System.Collections.Generic;

namespace CYSAREX.Connector.Providers.DeviceBanned
{
    internal class DeviceBannedProvider : JsonProvider<DeviceBannedProvider, Dictionary<string,List<DeviceBannedEntity>>>
    {
        public DeviceBannedProvider()
        {
            FileName = "banned-history.data";
        }
    }
}
