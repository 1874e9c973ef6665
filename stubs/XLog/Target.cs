// Replaces the XLog logging library's target base class (stand-in written from the game's callers).
using XLog.Formatters;

namespace XLog
{
    /// <summary>
    /// Receives entries. A target made with a formatter formats with it; one made without gets
    /// the formatter of the configuration.
    /// </summary>
    public abstract class Target
    {
        protected Target(IFormatter formatter)
        {
            Formatter = formatter;
        }

        public IFormatter Formatter { get; }

        public virtual void Write(Entry entry, IFormatter formatter)
        {
            Write(formatter.Format(entry));
        }

        public virtual void Write(string content)
        {
        }

        public virtual void Flush()
        {
        }
    }
}
