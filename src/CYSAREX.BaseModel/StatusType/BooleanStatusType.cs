/*
 * Wraps one flag, stored in a status entry as {"Value":true}.
 */
namespace CYSAREX.BaseModel.StatusType
{
    /// <summary>
    /// STATUS: BOOLEAN
    /// </summary>
    public class BooleanStatusType : BaseTsModel<BooleanStatusType>
    {
        public bool Value { get; set; }
    }

}
