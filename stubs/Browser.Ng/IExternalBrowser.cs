// Replaces the Browser.Ng library's external browser interface (stand-in written from the game's callers).
namespace Browser.Ng
{
    /// <summary>
    /// Opens a URL in the system browser, outside the game.
    /// </summary>
    public interface IExternalBrowser
    {
        void OpenUri(string uri);
    }
}
