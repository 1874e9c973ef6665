/*
 * Returns a static data hash as a string, synchronously and with no arguments.
 */
namespace BB.Features.StaticDataCache
{
    public interface IStaticDataHashProvider
    {
        string GetHash();
    }
}
