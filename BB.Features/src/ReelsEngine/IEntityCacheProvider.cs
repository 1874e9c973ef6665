/*
 * Exposes an entity cache through a single read-only property.
 */
namespace BB.Features.ReelsEngine
{
    public interface IEntityCacheProvider
    {
        IEntityCache EntityCache { get; }
    }
}
