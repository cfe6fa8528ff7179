/*
 * Declares the Start and Stop pair that both interval-driven tasks expose to callers.
 */
namespace CYSAREX.Connector.Tasks
{
    public interface ITask
    {
        void Start();
        void Stop();
    }
}
