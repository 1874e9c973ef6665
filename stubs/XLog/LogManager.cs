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
            config.CategoryRegistrar?.TakeOver(Default.Config.CategoryRegistrar);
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
        /// A logger tagged with the name of T.
        /// </summary>
        public Logger GetLogger<T>(long category)
        {
            return GetLogger(typeof(T).Name, category);
        }

        /// <summary>
        /// A logger tagged with the name of the calling class, as GetCurrentClassLogger.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Logger GetLogger()
        {
            return GetLogger(CallingTypeName());
        }

        /// <summary>
        /// A logger tagged with the name of the class whose code calls this (in a static field
        /// initializer, the class being initialized).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Logger GetCurrentClassLogger()
        {
            return GetLogger(CallingTypeName());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string CallingTypeName()
        {
            // Frame 0 is this method, frame 1 the GetLogger overload, frame 2 its caller.
            var type = new StackFrame(2, false).GetMethod()?.DeclaringType;
            return type?.Name ?? nameof(LogManager);
        }

        public void Flush()
        {
            Config.Flush();
        }
    }
}
