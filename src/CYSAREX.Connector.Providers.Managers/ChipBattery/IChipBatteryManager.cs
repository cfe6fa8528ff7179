/*
 * Contract that takes tag reads one at a time for chip battery tracking, with calls to list the
 * resulting ChipBatteryEntity records or clear them all.
 */
using System.Collections.Generic;
using CYSAREX.Connector.Models;
using CYSAREX.Connector.Providers.ChipBattery;

namespace CYSAREX.Connector.Providers.Managers.ChipBattery
{
    public interface IChipBatteryManager
    {
        void ProcessChipBattery(TagReadTsModel tagRead);
        void ClearAll();
        List<ChipBatteryEntity> GetChipBatteries();
    }
}
