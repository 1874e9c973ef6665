/*
 * Immutable set of what one featured dock page needs: its size, the pool its card views come from,
 * and the items to show. The items array is stored as given, not copied.
 */
using BB.Features.FeaturedDocks.Views;
using Monosyne;

namespace BB.Features.FeaturedDocks.Models
{
    internal class PageParams
    {
        public readonly Size Size;
        public readonly ICardTemplateObjectPool CardViewsPool;
        public readonly Item[] Items;
        
        public PageParams(Size size, ICardTemplateObjectPool cardViewsPool, Item[] items)
        {
            Size = size;
            CardViewsPool = cardViewsPool;
            Items = items;
        }
    }
}
