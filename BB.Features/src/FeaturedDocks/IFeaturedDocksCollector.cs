/*
 * Declares one call taking a featured docks DTO with a long timestamp.
 */
using BB.Features.FeaturedDocks.Dtos;

namespace BB.Features.FeaturedDocks
{
	public interface IFeaturedDocksCollector
	{
		void Collect(FeaturedDocksDto featuredDocks, long timestamp);
	}
}
