/*
 * Battery status, stored as its own JSON inside a status entry.
 */
namespace CYSAREX.BaseModel.StatusType
{
    public class BatteryStatusType : BaseTsModel<BatteryStatusType>
    {
        /// <summary>
        /// Battery level between 0 and 100
        /// </summary>
        public int Level { get; set; } 
        public bool Charging { get; set; }

    }
}
