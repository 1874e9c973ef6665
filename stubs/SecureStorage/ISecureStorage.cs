// Replaces the SecureStorage library's storage interface (stand-in written from the game's callers).
namespace SecureStorage
{
    /// <summary>
    /// String values kept under keys; Get gives null for a missing key.
    /// </summary>
    public interface ISecureStorage
    {
        string Get(string key);

        void Set(string key, string value);

        void Remove(string key);

        void Clear();
    }
}
