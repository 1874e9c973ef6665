// Replaces the XLog logging library's category formatter interface (stand-in written from the game's callers).
namespace XLog.Categories
{
    /// <summary>
    /// Turns a category bit mask into text.
    /// </summary>
    public interface ICategoryFormatter
    {
        string GetString(long category);
    }
}
