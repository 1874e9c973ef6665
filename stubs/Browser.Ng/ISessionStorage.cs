// Replaces the Browser.Ng library's session storage interface (stand-in written from the game's callers).
namespace Browser.Ng
{
    /// <summary>
    /// Saves a session under its PathKey; TryLoad gives null when nothing is stored under the id.
    /// </summary>
    public interface ISessionStorage<TSession>
    {
        void Save(TSession session);

        TSession TryLoad(string id);

        void Remove(string id);
    }
}
