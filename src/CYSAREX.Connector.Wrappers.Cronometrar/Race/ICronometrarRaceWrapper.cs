/*
 * Lookup of the active race's id and name as strings.
 */
namespace CYSAREX.Connector.Wrappers.Cronometrar.Race
{
    public interface ICronometrarRaceWrapper
    {
        string GetCurrentRaceId();
        string GetCurrentRaceName();
    }
}
