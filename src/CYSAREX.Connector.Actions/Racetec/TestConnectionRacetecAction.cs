/*
 * Checks database access with the given configuration. A failed check becomes an ActionException
 * carrying the localized "no access" message, and success returns nothing.
 */
using CYSAREX.Connector.Providers.RacetecConfiguration;
using CYSAREX.Connector.Wrappers.Racetec.Database;
using CYSAREX.Utils.Multilang;

namespace CYSAREX.Connector.Actions.Racetec
{
    public class TestConnectionRacetecActionFactory : BaseActionWithArgumentManager<TestConnectionRacetecAction, RacetecConfigurationEntity>
    {

    }

    public class TestConnectionRacetecAction : IActionWithArgument<RacetecConfigurationEntity>
    {
        public void Execute(RacetecConfigurationEntity racetecConfiguration)
        {
            // The configuration is passed as it is; it is not stored anywhere here.
            if (!DatabaseHandlerManager.GetHandler().TestDbAccess(racetecConfiguration))
                throw new ActionException(MultilangHelper.GetValue("tsconnector.error.sinacceso"));
        }
    }
}
