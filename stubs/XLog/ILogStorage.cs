// Replaces the XLog logging library's log storage interface (stand-in written from the game's callers).
namespace XLog
{
    /// <summary>
    /// A target that keeps what it wrote and can hand back its most recent logs, newest first.
    /// </summary>
    public interface ILogStorage
    {
        byte[][] GetLastLogs(int count);
    }
}
