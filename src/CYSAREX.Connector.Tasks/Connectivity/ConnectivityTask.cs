/*
 * Polls internet access on a fixed interval and stores each result in the connectivity manager;
 * the factory class adds nothing beyond its generic base.
 */
using System;
using CYSAREX.Connector.Helpers.Connectivity;
using CYSAREX.Connector.Providers.Managers.Connectivity;
using CYSAREX.Logger;

namespace CYSAREX.Connector.Tasks.Connectivity
{
    public class ConnectivityTaskFactory : BaseTaskFactory<ConnectivityTask>
    {
    }

    public class ConnectivityTask : BaseIntervaledTask<ConnectivityTask>, ITask
    {
        public void Start()
        {            
            StartIntervals(1000, () =>
            {
                try
                {
                    // The catch below logs a failed probe or manager lookup instead of letting the
                    // exception escape the tick callback.
                    ConnectivityManagerFactory.GetManager().SetInternetState(ConnectivityHelper.CheckInternetAccess());
                }
                catch (Exception e)
                {
                    Logger.Error(e);
                }
            });
        }
    }
}
