// Replaces the XLog logging library's line ending choice (stand-in written from the game's callers).
namespace XLog.Formatters
{
    public enum LineEnding
    {
        Lf,
        CRLF,
    }
}
