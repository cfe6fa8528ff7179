/*
 * Contract for reading and replacing the current CronometrarRaceEntity as a whole.
 */
using CYSAREX.Connector.Providers.CronometrarRace;

namespace CYSAREX.Connector.Providers.Managers.CronometrarRace
{
    public interface ICronometrarRaceManager
    {
        CronometrarRaceEntity GetRace();

        void SetRace(CronometrarRaceEntity data);
    }
}
