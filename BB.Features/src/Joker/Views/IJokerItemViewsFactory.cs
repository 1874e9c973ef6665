/*
 * Creates selection items from an item size and a container size, and exchange items from an item
 * size.
 */
using BB.Features.Joker.Views.Items;
using Monosyne;

namespace BB.Features.Joker.Views
{
    interface IJokerItemViewsFactory
    {
        IJokerSelectionItemView CreateSelectionItem(Size itemSize, Size containerSize);
        IJokerExchangeItemView CreateExchangeItem(Size itemSize);
    }
}
