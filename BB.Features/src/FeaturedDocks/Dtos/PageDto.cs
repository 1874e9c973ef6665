/*
 * Server payload for one page of a tab, holding its list of items.
 */
namespace BB.Features.FeaturedDocks.Dtos
{
    public class PageDto
    {
        public ItemDto[] items;
    }
}
