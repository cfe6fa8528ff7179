/*
 * Hands out loggers named after a type, each a thin wrapper over the log4net logger of that type.
 */
using System;
using log4net;

namespace CYSAREX.Logger.Core.Log4netWrapper
{
    public static class LoggerFactory
    {
        /// <summary>
        /// Each call makes a new wrapper around the log4net logger for that type, so two loggers
        /// made for one type write under the same logger name.
        /// </summary>
        public static ILogger CreateLogger(Type type)
        {
            return new Log4netLogger(LogManager.GetLogger(type));
        }

        /// <summary>
        /// Forwards each ILogger call to the log4net logger it holds.
        /// </summary>
        private class Log4netLogger : ILogger
        {
            private readonly ILog _log;

            public Log4netLogger(ILog log)
            {
                _log = log;
            }

            public void Debug(object message) => _log.Debug(message);
            public void DebugFormat(string format, params object[] args) => _log.DebugFormat(format, args);
            public void Info(object message) => _log.Info(message);
            public void InfoFormat(string format, params object[] args) => _log.InfoFormat(format, args);
            public void Error(object message) => _log.Error(message);
            /// <summary>
            /// An exception given alone is logged with its own message as the entry's text and the
            /// exception attached.
            /// </summary>
            public void Error(Exception exception) => _log.Error(exception.Message, exception);
            public void Error(object message, Exception exception) => _log.Error(message, exception);
        }
    }
}
