/*
 * Defines the single Apply call that AppliedFixesHandler makes on every registered fix.
 */
namespace CYSAREX.Connector.Fixes.Base
{
    public interface IMaintenanceAction
    {
        void Apply();
    }
}
