/*
 * Returns the resource path of the featured-dock icon wrapper for special events.
 */
namespace BB.Features.SpecialEvents.Infrastructure
{
    public interface ISpecialEventsResourcesPathResolver
    {
        string GetFeaturedDockIconWrapperPath();
    }
}
