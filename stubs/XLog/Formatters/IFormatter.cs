// Replaces the XLog logging library's formatter interface (stand-in written from the game's callers).
namespace XLog.Formatters
{
    /// <summary>
    /// Turns an entry into the text a target writes.
    /// </summary>
    public interface IFormatter
    {
        string Format(Entry entry);
    }
}
