/*
 * Wraps one integer, stored in a status entry as {"Value":5}.
 */
namespace CYSAREX.BaseModel.StatusType
{
    /// <summary>
    /// STATUS: NUMERIC
    /// </summary>
    public class NumericStatusType : BaseTsModel<NumericStatusType>
    {
        public int Value { get; set; }
    }
}
