/*
 * Declares lookup and removal of icon context providers keyed by a FeaturedDockIconContext.
 */
namespace BB.Features.FeaturedDocks.Infrastructure
{
	public interface IFeaturedDockIconContextProvidersHolder
	{
		IFeaturedDockIconContextProvider Get(FeaturedDockIconContext iconContext);

		void Remove(FeaturedDockIconContext iconIdentifier);
	}
}
