/*
 * Names the client kinds (firmware, TsRex, cloud) with explicit numeric codes.
 */
namespace CYSAREX.Connector.ClientContract
{
    public enum ClientHandlerType
    {
        TsFirmware = 0,
        TsRex = 10,
        TsCloud = 100
    }
}
