/*
 * Declares one call that passes a FeaturedDocksDto on for updating.
 */
using BB.Features.FeaturedDocks.Dtos;

namespace BB.Features.FeaturedDocks
{
	public interface IFeaturedDocksDtoCacheUpdater
	{
		void Update(FeaturedDocksDto dto);
	}
}
