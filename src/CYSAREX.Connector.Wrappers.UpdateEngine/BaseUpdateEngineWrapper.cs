/*
 * Implements every update engine operation as an empty virtual method, so a subclass overrides
 * only the steps it needs.
 */
namespace CYSAREX.Connector.Wrappers.UpdateEngine
{
    public class BaseUpdateEngineWrapper : IUpdateEngineWrapper
    {
        public virtual void CheckForUpdateAvailable()
        {
        }

        public virtual void UpdateNow()
        {
        }

        public virtual void Dispose()
        {
        }

        public virtual void RestartNow()
        {
        }
    }
}
