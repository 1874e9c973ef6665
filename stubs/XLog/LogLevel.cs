// Replaces the XLog logging library's log levels (stand-in written from the game's callers).
namespace XLog
{
    /// <summary>
    /// Severity of an entry, lowest first. A target takes the entries between its minimum and
    /// maximum level; Off is above every level, so a maximum of Off leaves no upper bound.
    /// The upper-case and Warning names are other spellings callers use for the same levels.
    /// </summary>
    public enum LogLevel
    {
        Trace = 0,
        Debug = 1,
        Info = 2,
        Warn = 3,
        Error = 4,
        Fatal = 5,
        Event = 6,
        Off = 7,

        TRACE = Trace,
        INFO = Info,
        WARN = Warn,
        Warning = Warn,
        ERROR = Error,
    }

    /// <summary>
    /// Names of the levels, indexed by the level's numeric value.
    /// </summary>
    public static class LogLevels
    {
        public static readonly string[] Levels = { "TRACE", "DEBUG", "INFO", "WARN", "ERROR", "FATAL", "EVENT", "OFF" };
    }
}
