/*
 * Routes tagged messages from Logger instances through the static LogManager, which forwards each
 * one to a single shared ILogHandler when its severity bit is set in the global LogLevel mask.
 * Messages are dropped while no handler is assigned.
 */
using System;

namespace IXTALOR.Log
{

    /// <summary>
	/// Severity level of a log. Logs will only be triggered if
	/// their severity matches this level.
	/// </summary>
	[Flags]
    public enum LogLevel
    {
        None = 0,
        Debug = 1,
        Info = 2,
        Warning = 4,
        Error = 8,

        /// <summary>
        /// Each Up value sets the bit of its own level and every higher one: 12 is Warning|Error,
        /// 14 adds Info, and 15 adds Debug.
        /// </summary>
        UpDebug = 15,
        UpInfo = 14,
        UpWarning = 12,

        All = 15
    }

    public interface ILogHandler
    {
        void Log(LogLevel logLevel, string tag, string message, Exception exception = null);

    }

    public static class LogManager
    {
        public static LogLevel LogLevel = LogLevel.UpInfo;

        public static ILogHandler Handler;
        public static void LogMessage(LogLevel level, string tag, string message, Exception ex = null)
        {
            // With the default mask 14, Debug (1) & 14 is 0, so debug messages are dropped.
            if (Handler != null && (level & LogLevel) != 0)
            {
                Handler.Log(level, tag, message, ex);
            }
        }

        public static Logger GetLogger(string tag)
        {
            return new Logger(tag);
        }

    }

    public class Logger
    {
        private readonly string _tag;
        /// <summary>
        /// Internal, so callers outside the assembly create loggers through LogManager.GetLogger;
        /// the tag is passed unchanged with every message.
        /// </summary>
        internal Logger(string tag)
        {
            _tag = tag;
        }

        public void Info(string message, Exception ex = null)
        {
            LogManager.LogMessage(LogLevel.Info, _tag, message, ex);
        }

        public void Warn(string message, Exception ex = null)
        {
            LogManager.LogMessage(LogLevel.Warning, _tag, message, ex);
        }

        public void Error(string message, Exception ex = null)
        {
            LogManager.LogMessage(LogLevel.Error, _tag, message, ex);
        }

        public void Debug(string message, Exception ex = null)
        {
            LogManager.LogMessage(LogLevel.Debug, _tag, message, ex);
        }
    }

}
