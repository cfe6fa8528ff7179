/*
 * Tests database access with the given configuration. When the handler reports no access, it
 * throws an ActionException with the localized "no access" message.
 */
using CYSAREX.Connector.Providers.CronometrarConfiguration;
using CYSAREX.Connector.Wrappers.Cronometrar.Database;
using CYSAREX.Utils.Multilang;

namespace CYSAREX.Connector.Actions.Cronometrar
{
    public class TestConnectionCronometrarActionFactory : BaseActionWithArgumentManager<TestConnectionCronometrarAction, CronometrarConfigurationEntity>
    {

    }

    public class TestConnectionCronometrarAction : IActionWithArgument<CronometrarConfigurationEntity>
    {
        public void Execute(CronometrarConfigurationEntity cronometrarConfiguration)
        {
            // The handler decides the result; this method adds only the conversion of false into
            // an exception.
            if (!DatabaseHandlerManager.GetHandler().TestDbAccess(cronometrarConfiguration))
                throw new ActionException(MultilangHelper.GetValue("tsconnector.error.sinacceso"));
        }
    }
}
