/*
 * Maps an antenna number to a flag; in JSON the keys become strings like "1".
 */
namespace CYSAREX.BaseModel.StatusType
{
    public class RfidAntennaStatusType : BaseTsDictionary<RfidAntennaStatusType, int, bool>
    {}
}
