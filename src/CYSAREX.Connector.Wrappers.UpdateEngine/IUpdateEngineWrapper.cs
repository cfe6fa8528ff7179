/*
 * Declares the update operations that the factory stores and the base class stubs out.
 */
namespace CYSAREX.Connector.Wrappers.UpdateEngine
{
    public interface IUpdateEngineWrapper
    {
        void CheckForUpdateAvailable();

        void UpdateNow();

        void Dispose();

        void RestartNow();
    }
}
