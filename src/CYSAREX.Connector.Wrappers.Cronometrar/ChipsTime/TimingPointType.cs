/*
 * Numeric codes for the read line and the record-type columns.
 */
namespace CYSAREX.Connector.Wrappers.Cronometrar.ChipsTime
{
    enum EnumLine
    {
        Main = 0,
        Backup = 1
    }

    enum EnumRecordType
    {
        Reader = 0,
        Import = 1,
        Manual = 2
    }
}
