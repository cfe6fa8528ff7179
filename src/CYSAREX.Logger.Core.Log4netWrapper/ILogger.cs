/*
 * Logging contract used across the connector: debug, info and error entries, plain or formatted.
 */
using System;

namespace CYSAREX.Logger.Core.Log4netWrapper
{
    public interface ILogger
    {
        void Debug(object message);
        void DebugFormat(string format, params object[] args);
        void Info(object message);
        void InfoFormat(string format, params object[] args);
        void Error(object message);
        void Error(Exception exception);
        void Error(object message, Exception exception);
    }
}
