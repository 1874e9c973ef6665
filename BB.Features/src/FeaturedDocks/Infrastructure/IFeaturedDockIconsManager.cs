/*
 * Declares one call that hands a FeaturedDockConfiguration to the icons manager.
 */
namespace BB.Features.FeaturedDocks.Infrastructure
{
	public interface IFeaturedDockIconsManager
	{
		void UpdateConfiguration(FeaturedDockConfiguration configuration);
	}
}
