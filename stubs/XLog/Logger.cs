// Replaces the XLog logging library's logger (stand-in written from the game's callers).
using System;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace XLog
{
    /// <summary>
    /// Writes entries under its tag and default category through the manager's current
    /// configuration. The *Format forms format only when the level is enabled; without arguments
    /// the text is taken as it is.
    /// </summary>
    public class Logger
    {
        private readonly LogManager _manager;
        private readonly string _tag;
        private readonly long _category;

        internal Logger(LogManager manager, string tag, long category)
        {
            _manager = manager;
            _tag = tag;
            _category = category;
        }

        public bool IsTraceEnabled => IsEnabled(LogLevel.Trace);

        public bool IsDebugEnabled => IsEnabled(LogLevel.Debug);

        public bool IsEnabled(LogLevel level)
        {
            return _manager.Config.IsLevelEnabled(level);
        }

        public void Log(LogLevel level, string message)
        {
            Write(level, _category, message, null);
        }

        public void Log(LogLevel level, string message, Exception exception)
        {
            Write(level, _category, message, exception);
        }

        public void Log(LogLevel level, long category, string message, Exception exception)
        {
            Write(level, category, message, exception);
        }

        /// <summary>
        /// Without a message, the name of the calling member is logged.
        /// </summary>
        public void Trace([CallerMemberName] string message = "")
        {
            Write(LogLevel.Trace, _category, message, null);
        }

        public void Trace(string message, Exception exception)
        {
            Write(LogLevel.Trace, _category, message, exception);
        }

        public void Trace(long category, string message)
        {
            Write(LogLevel.Trace, category, message, null);
        }

        public void Trace(long category, string message, Exception exception)
        {
            Write(LogLevel.Trace, category, message, exception);
        }

        public void TraceFormat(string format, params object[] args)
        {
            WriteFormat(LogLevel.Trace, _category, format, args);
        }

        public void TraceFormat(long category, string format, params object[] args)
        {
            WriteFormat(LogLevel.Trace, category, format, args);
        }

        public void Debug(string message)
        {
            Write(LogLevel.Debug, _category, message, null);
        }

        public void Debug(string message, Exception exception)
        {
            Write(LogLevel.Debug, _category, message, exception);
        }

        public void Debug(long category, string message)
        {
            Write(LogLevel.Debug, category, message, null);
        }

        public void Debug(long category, string message, Exception exception)
        {
            Write(LogLevel.Debug, category, message, exception);
        }

        public void DebugFormat(string format, params object[] args)
        {
            WriteFormat(LogLevel.Debug, _category, format, args);
        }

        public void DebugFormat(long category, string format, params object[] args)
        {
            WriteFormat(LogLevel.Debug, category, format, args);
        }

        public void Info(string message)
        {
            Write(LogLevel.Info, _category, message, null);
        }

        public void Info(string message, Exception exception)
        {
            Write(LogLevel.Info, _category, message, exception);
        }

        public void Info(long category, string message)
        {
            Write(LogLevel.Info, category, message, null);
        }

        public void Info(long category, string message, Exception exception)
        {
            Write(LogLevel.Info, category, message, exception);
        }

        public void InfoFormat(string format, params object[] args)
        {
            WriteFormat(LogLevel.Info, _category, format, args);
        }

        public void InfoFormat(long category, string format, params object[] args)
        {
            WriteFormat(LogLevel.Info, category, format, args);
        }

        public void Warn(string message)
        {
            Write(LogLevel.Warn, _category, message, null);
        }

        public void Warn(string message, Exception exception)
        {
            Write(LogLevel.Warn, _category, message, exception);
        }

        public void Warn(long category, string message)
        {
            Write(LogLevel.Warn, category, message, null);
        }

        public void Warn(long category, string message, Exception exception)
        {
            Write(LogLevel.Warn, category, message, exception);
        }

        public void WarnFormat(string format, params object[] args)
        {
            WriteFormat(LogLevel.Warn, _category, format, args);
        }

        public void WarnFormat(long category, string format, params object[] args)
        {
            WriteFormat(LogLevel.Warn, category, format, args);
        }

        public void Error(string message)
        {
            Write(LogLevel.Error, _category, message, null);
        }

        public void Error(string message, Exception exception)
        {
            Write(LogLevel.Error, _category, message, exception);
        }

        public void Error(long category, string message)
        {
            Write(LogLevel.Error, category, message, null);
        }

        public void Error(long category, string message, Exception exception)
        {
            Write(LogLevel.Error, category, message, exception);
        }

        public void ErrorFormat(string format, params object[] args)
        {
            WriteFormat(LogLevel.Error, _category, format, args);
        }

        public void ErrorFormat(long category, string format, params object[] args)
        {
            WriteFormat(LogLevel.Error, category, format, args);
        }

        public void Fatal(string message)
        {
            Write(LogLevel.Fatal, _category, message, null);
        }

        public void Fatal(string message, Exception exception)
        {
            Write(LogLevel.Fatal, _category, message, exception);
        }

        public void Fatal(long category, string message)
        {
            Write(LogLevel.Fatal, category, message, null);
        }

        public void Fatal(long category, string message, Exception exception)
        {
            Write(LogLevel.Fatal, category, message, exception);
        }

        public void FatalFormat(string format, params object[] args)
        {
            WriteFormat(LogLevel.Fatal, _category, format, args);
        }

        public void FatalFormat(long category, string format, params object[] args)
        {
            WriteFormat(LogLevel.Fatal, category, format, args);
        }

        private void WriteFormat(LogLevel level, long category, string format, object[] args)
        {
            if (!IsEnabled(level)) {
                return;
            }

            var message = args == null || args.Length == 0 ? format : string.Format(CultureInfo.InvariantCulture, format, args);
            Write(level, category, message, null);
        }

        private void Write(LogLevel level, long category, string message, Exception exception)
        {
            var config = _manager.Config;
            if (!config.IsLevelEnabled(level)) {
                return;
            }

            // The logger's own category is kept with any category given for the entry.
            config.Write(new Entry(level, _tag, category | _category, message, exception));
        }
    }
}
