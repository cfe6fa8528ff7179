/*
 * Keeps one shared task per task type, created when the closed factory type is first used, and
 * lets callers replace it.
 */
namespace CYSAREX.Connector.Tasks
{
    public class BaseTaskFactory<TTask> where TTask : ITask, new()
    {
        protected static ITask Task = new TTask();

        public static ITask GetTask()
        {
            return Task;
        }

        public static void SetTask(ITask newTask)
        {
            Task = newTask;
        }
    }
}
