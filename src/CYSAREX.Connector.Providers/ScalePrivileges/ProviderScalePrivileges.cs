/*
 * Stores one boolean flag as JSON; a missing or unreadable file becomes true and is rewritten.
 */
namespace CYSAREX.Connector.Providers.ScalePrivileges
{
    internal class ScalePrivilegesProvider : JsonProvider<ScalePrivilegesProvider, bool>
    {
        public ScalePrivilegesProvider()
        {
            FileName = "scaleprivileges.data";
        }

        protected override bool DefaultValue() => true;
    }
}
