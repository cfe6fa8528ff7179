/*
 * Starts the discovery wrapper, then schedules a repeating tick that asks the discovery manager to
 * expire stale devices and logs any failure.
 */
using System;
using CYSAREX.Connector.Providers.Managers.Discovery;
using CYSAREX.Connector.Wrappers.Discovery;


namespace CYSAREX.Connector.Tasks.Discovery
{
    public class DiscoveryTask : BaseIntervaledTask<DiscoveryTask>, ITask
    {
        public void Start()
        {
            DiscoveryWrapperManager.GetWrapper().Start();
            StartIntervals(15000, () =>
            {
                try
                {
                    // The 30000 expiry threshold passed here is twice the 15000 interval passed to
                    // StartIntervals.
                    DiscoveryManagerFactory.GetManager().CheckExpires(30000);
                }
                catch (Exception e)
                {
                    Logger.Error(e);
                }
            });
        }
    }
}
