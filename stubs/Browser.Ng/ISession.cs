// Replaces the Browser.Ng library's session interface (stand-in written from the game's callers).
namespace Browser.Ng
{
    /// <summary>
    /// A stored sign-in session; PathKey names its entry in a session storage.
    /// </summary>
    public interface ISession
    {
        string PathKey { get; }
    }
}
