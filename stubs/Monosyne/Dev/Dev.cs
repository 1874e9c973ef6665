// Stand-in for the Monosyne game engine: the engine's own log and debug switches.
using System;

namespace Monosyne.Dev
{
    /// <summary>
    /// Log writes a message only when its level shares a flag bit with LogLevel, which defaults to
    /// warnings and errors, and passes it to Handler; with no handler set, nothing is written.
    /// </summary>
    [Flags]
    public enum LogLevel
    {
        None = 0,
        Debug = 1,
        Info = 2,
        Warning = 4,
        Error = 8
    }


    public interface ILogHandler
    {
        void Log(LogLevel logLevel, string message, object[] args);
    }


    /// <summary>The engine's log: messages of the enabled levels go to the handler.</summary>
    public static class Log
    {
        public static LogLevel LogLevel { get; set; } = LogLevel.Warning | LogLevel.Error;

        public static ILogHandler Handler { get; set; }

        public static void Debug(string message, params object[] args) => Write(LogLevel.Debug, message, args);

        public static void Info(string message, params object[] args) => Write(LogLevel.Info, message, args);

        public static void Warning(string message, params object[] args) => Write(LogLevel.Warning, message, args);

        public static void W(string message, params object[] args) => Write(LogLevel.Warning, message, args);

        public static void Warning(Exception exception) => Write(LogLevel.Warning, exception?.ToString(), Array.Empty<object>());

        public static void Error(string message, params object[] args) => Write(LogLevel.Error, message, args);


        private static void Write(LogLevel level, string message, object[] args)
        {
            if ((LogLevel & level) != 0)
            {
                Handler?.Log(level, message, args);
            }
        }
    }


    public static class DebugOptions
    {
        public static bool DisableDisposeTracker { get; set; }
    }
}
