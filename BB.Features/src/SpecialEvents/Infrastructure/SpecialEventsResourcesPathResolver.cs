/*
 * Returns the fixed content path of the scene object used as the featured-dock icon wrapper for
 * special events.
 */
namespace BB.Features.SpecialEvents.Infrastructure
{
    internal class SpecialEventsResourcesPathResolver : ISpecialEventsResourcesPathResolver
    {
        public string GetFeaturedDockIconWrapperPath()
        {
            return "dynamic/features/special_events/fd_icon_wrapper/scene.object";
        }
    }
}
