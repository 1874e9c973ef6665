// Replaces the XLog logging library's manager (stand-in written from the game's callers).
using System.Diagnostics;
using System.Runtime.CompilerServices;
using XLog.Categories;

namespace XLog
{
    /// <summary>
    /// Hands out loggers and holds the configuration they write through. Loggers may be created
    /// before Init (static fields); they write through whatever configuration the manager holds at
    /// the time of the write, and nothing is written before Init.
    /// </summary>
    public class LogManager
    {
        public static LogManager Default { get; } = new LogManager(new LogConfig(null, new LogCategoryRegistrar()));

        public LogManager(LogConfig config)
        {
            Config = config;
        }

        public LogConfig Config { get; private set; }

        public static void Init(LogConfig config)
        {
            Default.Config = config;
        }

        public Logger GetLogger(string tag, LoggerConfig config = null)
        {
            return new Logger(this, tag, 0);
        }

        public Logger GetLogger(string tag, long category, LoggerConfig config = null)
        {
            return new Logger(this, tag, category);
        }

        /// <summary>
        /// A logger tagged with the name of the class whose code calls this (in a static field
        /// initializer, the class being initialized).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Logger GetCurrentClassLogger()
        {
            var type = new StackFrame(1, false).GetMethod()?.DeclaringType;
            return GetLogger(type?.Name ?? nameof(LogManager));
        }

        public void Flush()
        {
            Config.Flush();
        }
    }
}
