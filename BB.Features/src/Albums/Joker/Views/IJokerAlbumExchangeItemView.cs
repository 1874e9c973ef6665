/*
 * Joker exchange item view for albums, sized fluently through WithSize.
 */
using BB.Assets;
using BB.Features.Joker.Views.Items;
using Monosyne;

namespace BB.Features.Albums.Joker.Views
{
    internal interface IJokerAlbumExchangeItemView :
        IJokerExchangeItemView
    {
        IJokerAlbumExchangeItemView WithSize(Size itemSize);
    }
}
