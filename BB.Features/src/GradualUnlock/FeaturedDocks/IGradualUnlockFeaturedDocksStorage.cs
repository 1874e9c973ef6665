/*
 * Read-write store for the collapsed dock items, held as an ItemDto array.
 */
using BB.Features.FeaturedDocks.Dtos;

namespace BB.Features.GradualUnlock.FeaturedDocks
{
	internal interface IGradualUnlockFeaturedDocksStorage
	{
		ItemDto[] CollapsedDockItems
		{
			get;
			set;
		}
	}
}
