/*
 * Opens the current race for the race software. It reads the race id and name and stores them as
 * the current race. It then creates a RaceTec timing point for each timing point name the race
 * reports, and only after that opens the chips-time wrapper. A timing point whose name already
 * exists is skipped. Any other ActionException stops the loop and propagates, so the wrapper is
 * then left unopened.
 */
using CYSAREX.Connector.Actions.TimingPoint;
using CYSAREX.Connector.Providers.Managers.RacetecRace;
using CYSAREX.Connector.Providers.RacetecRace;
using CYSAREX.Connector.Providers.TimingPoint;
using CYSAREX.Connector.Wrappers.Racetec.ChipsTime;
using CYSAREX.Connector.Wrappers.Racetec.Race;
using CYSAREX.Utils.Multilang;

namespace CYSAREX.Connector.Actions.Racetec
{
    public class OpenRacetecActionFactory : BaseActionManager<OpenRacetecAction>
    {

    }

    public class OpenRacetecAction : IAction
    {
        public void Execute()
        {
            var raceWrapper = RacetecRaceWrapperManager.GetWrapper();
            // The name is looked up by the race id that the same wrapper reports.
            var raceEntity = new RacetecRaceEntity
            {
                RaceId = raceWrapper.GetCurrentRaceId(),
                RaceName = raceWrapper.GetCurrentRaceName(raceWrapper.GetCurrentRaceId())
            };

            // The race is stored before any timing points are created.
            RacetecRaceManagerFactory.GetManager().SetRace(raceEntity);

            RacetecRaceWrapperManager
                .GetWrapper()
                .GetCurrentRaceTimingPoints(raceEntity.RaceId)
                .ForEach(x => {
                    try
                    {
                        // Goes through the shared create action, so a replacement set with
                        // SetAction is used here too.
                        BaseActionWithArgumentAndResponseManager<CreateTimingPointAction, CreateTimingPointActionArgument, TimingPointEntity>
                        .GetAction()
                        .Execute(new CreateTimingPointActionArgument(x, type: TimingPointEntity.TimingPointType.RaceTec));
                    }
                    catch (ActionException aex)
                    {
                        // Only the exact duplicate-name message is swallowed, so reopening the
                        // same race keeps the points that already exist; every other failure is
                        // rethrown.
                        if (!aex.Message.Equals(MultilangHelper.GetValue("tsconnector.error.mismonombretimingpoint")))
                            throw;
                    }
                });

            // Opened last, once the race and all of its timing points are in place.
            RacetecChipsTimeWrapperManager.GetWrapper().Open();
        }
    }
}
