/*
 * Runs two ie4uinit.exe commands, but skips them when the base class already records this fix.
 */
using CYSAREX.Connector.Fixes.Base;
using CYSAREX.Utils.Command;

namespace CYSAREX.Connector.Fixes
{
    public class ClearIconCache : BaseMaintenance, IMaintenanceAction
    {
        public ClearIconCache()
        {
            ActionId = "b381fba4-db1c-4f5d-973b-d57e15bc487q";
        }


        public void Apply()
        {
            if (CheckApply())
            {
                return;
            }

            CommandHelper.ExecWithOutput("ie4uinit.exe -ClearIconCache");
            CommandHelper.ExecWithOutput("ie4uinit.exe -show");

            // Reached only if neither command throws; otherwise the fix stays unrecorded and runs
            // again on the next call.
            SetApply();
        }
    }
}
