/*
 * Contract for storing, looking up and removing typed values by string key.
 */
namespace BB.Storage
{
    public interface IUserStorage
    {
        void Add<T>(string key, T value);

        bool TryGet<T>(string key, out T value);

        void Remove(string key);
    }
}
