/*
 * Mirrors the other close action: it closes this race software's chips-time wrapper first, then
 * replaces the stored race with an empty entity.
 */
using CYSAREX.Connector.Providers.CronometrarRace;
using CYSAREX.Connector.Providers.Managers.CronometrarRace;
using CYSAREX.Connector.Wrappers.Cronometrar.ChipsTime;

namespace CYSAREX.Connector.Actions.Cronometrar
{
    public class CloseCronometrarActionFactory : BaseActionManager<CloseCronometrarAction>
    {

    }

    public class CloseCronometrarAction : IAction
    {
        public void Execute()
        {
            CronometrarChipsTimeWrapperManager.GetWrapper().Close();
            // Runs after Close, so the race entity is cleared only once the wrapper has stopped.
            CronometrarRaceManagerFactory.GetManager().SetRace(new CronometrarRaceEntity());
        }
    }
}
