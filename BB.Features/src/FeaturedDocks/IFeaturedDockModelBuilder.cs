/*
 * Declares two builds of a Dock from a FeaturedDockDto, one for bingo and one for slots.
 */
using BB.Features.FeaturedDocks.Dtos;
using BB.Features.FeaturedDocks.Models;

namespace BB.Features.FeaturedDocks
{
	public interface IFeaturedDockModelBuilder
	{
		Dock GetBingoDock(FeaturedDockDto dto);

		Dock GetSlotsDock(FeaturedDockDto dto);
	}
}
