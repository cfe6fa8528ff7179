/*
 * Gives each derived task a shared static logger named after the task's type argument.
 */
using CYSAREX.Logger.Core.Log4netWrapper;

namespace CYSAREX.Connector.Tasks
{
    public class BaseTask<T>
    {
        protected static readonly ILogger Logger = LoggerFactory.CreateLogger(typeof(T));
    }
}
