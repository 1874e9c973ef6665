/*
 * Holds one readable and writable static data version string.
 */
namespace BB.Features.StaticDataCache
{
    public interface IStaticDataVersionRepository
    {
        string Version { get; set; }
    }
}
