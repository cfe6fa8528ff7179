/*
 * Gives fixes a check-then-record pair keyed by ActionId, stored through the applied-fixes
 * manager.
 */
using CYSAREX.Connector.Providers.Managers.AppliedFixes;
using CYSAREX.Logger.Core.Log4netWrapper;

namespace CYSAREX.Connector.Fixes.Base
{
    public abstract class BaseMaintenance
    {
        private static readonly ILogger Logger = LoggerFactory.CreateLogger(typeof(BaseMaintenance));
        /// <summary>
        /// The subclass constructor must set this before CheckApply or SetApply is called, because
        /// it keys the stored record.
        /// </summary>
        protected string ActionId;

        protected bool CheckApply()
        {
            return AppliedFixesManagerFactory.GetManager().CheckIfExist(ActionId);
        }

        protected void SetApply()
        {
            AppliedFixesManagerFactory.GetManager().Add(ActionId);
            Logger.DebugFormat("Fix {0} applied successfully", GetType().Name);
        }
    }
}
