/*
 * One synchronous call that cleans the cache, with no arguments or result.
 */
namespace BB.Features.Storage.Cache
{
    public interface ICacheCleaner
    {
        void CleanCache();
    }
}
