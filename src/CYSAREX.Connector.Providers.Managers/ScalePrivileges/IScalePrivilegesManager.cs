/*
 * Contract with a single yes-or-no query on whether scale privileges are allowed.
 */
namespace CYSAREX.Connector.Providers.Managers.ScalePrivileges
{
    public interface IScalePrivilegesManager
    {
        bool ScalePrivilegesAllowed();
    }
}
