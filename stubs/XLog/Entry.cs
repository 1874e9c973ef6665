// Replaces the XLog logging library's log entry (stand-in written from the game's callers).
using System;
using System.Threading;

namespace XLog
{
    /// <summary>
    /// One logged line as it is handed to the targets.
    /// </summary>
    public sealed class Entry
    {
        public Entry(LogLevel level, string tag, long category, string message, Exception exception)
        {
            Level = level;
            Tag = tag;
            Category = category;
            Message = message;
            Exception = exception;
            TimeStamp = DateTime.Now;
            ThreadId = Thread.CurrentThread.ManagedThreadId;
        }

        public LogLevel Level { get; }

        /// <summary>
        /// Name of the logger that wrote the entry.
        /// </summary>
        public string Tag { get; }

        /// <summary>
        /// Bit mask of categories from <see cref="Categories.LogCategoryRegistrar"/>; 0 means none.
        /// </summary>
        public long Category { get; }

        public string Message { get; }

        public Exception Exception { get; }

        public DateTime TimeStamp { get; }

        public int ThreadId { get; }
    }
}
