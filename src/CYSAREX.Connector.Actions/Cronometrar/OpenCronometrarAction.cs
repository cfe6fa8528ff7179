/*
 * Opens the current race for this race software. It reads the race id and name from the race
 * wrapper, stores them as the current race, and then opens the chips-time wrapper. It creates no
 * timing points.
 */
using CYSAREX.Connector.Actions.TimingPoint;
using CYSAREX.Connector.Providers.CronometrarRace;
using CYSAREX.Connector.Providers.Managers.CronometrarRace;
using CYSAREX.Connector.Wrappers.Cronometrar.ChipsTime;
using CYSAREX.Connector.Wrappers.Cronometrar.Race;

namespace CYSAREX.Connector.Actions.Cronometrar
{
    public class OpenCronometrarActionFactory : BaseActionManager<OpenCronometrarAction>
    {

    }

    public class OpenCronometrarAction : IAction
    {
        public void Execute()
        {
            var raceWrapper = CronometrarRaceWrapperManager.GetWrapper();

            var race = new CronometrarRaceEntity
            {
                RaceId = raceWrapper.GetCurrentRaceId(),
                RaceName = raceWrapper.GetCurrentRaceName()
            };
            CronometrarRaceManagerFactory.GetManager().SetRace(race);
            
            // Opened only after the race entity has been stored.
            CronometrarChipsTimeWrapperManager.GetWrapper().Open();
        }
    }
}
