/*
 * Server payload for the collapsed dock, holding its regular items and its top items.
 */
namespace BB.Features.FeaturedDocks.Dtos
{
    public class CollapsedDockDto
    {
        public ItemDto[] items;
        public ItemDto[] top_items;
    }
}
