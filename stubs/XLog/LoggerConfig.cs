// Replaces the XLog logging library's per-logger settings (stand-in written from the game's callers).
namespace XLog
{
    /// <summary>
    /// Per-logger settings that GetLogger accepts; the game passes none (null), so loggers follow
    /// the manager's configuration.
    /// </summary>
    public sealed class LoggerConfig
    {
    }
}
