/*
 * String key-value store with get, set, per-key removal and a full clear.
 */
namespace BB.Features.Storage
{
    public interface IEncryptedStringStorage
    {
        string Get(string key);
        void Set(string key, string value);
        void Remove(string key);
        void Clear();
    }
}
