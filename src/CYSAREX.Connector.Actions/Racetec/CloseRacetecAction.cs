/*
 * Closes the chips-time wrapper and then resets the stored race to an empty entity, so no earlier
 * race id or name stays current.
 */
using CYSAREX.Connector.Providers.Managers.RacetecRace;
using CYSAREX.Connector.Providers.RacetecRace;
using CYSAREX.Connector.Wrappers.Racetec.ChipsTime;

namespace CYSAREX.Connector.Actions.Racetec
{
    public class CloseRacetecActionFactory : BaseActionManager<CloseRacetecAction>
    {

    }

    public class CloseRacetecAction : IAction
    {
        public void Execute()
        {
            RacetecChipsTimeWrapperManager.GetWrapper().Close();
            // Runs after the wrapper is closed, so the race is cleared only once reading has
            // stopped.
            RacetecRaceManagerFactory.GetManager().SetRace(new RacetecRaceEntity());
        }
    }
}
