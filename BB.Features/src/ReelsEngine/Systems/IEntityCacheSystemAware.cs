/*
 * Lets a holder read or be given its entity cache mapping system.
 */
namespace BB.Features.ReelsEngine.Systems
{
    public interface IEntityCacheSystemAware
    {
        EntityCacheMappingSystem EntityCacheMappingSystem { get; set; }
    }
}
