/*
 * Joker selection item view for albums that takes a sticker container template view fluently as
 * its inner view.
 */
using BB.Assets;
using BB.Features.Albums.Common.Stickers.Views;
using BB.Features.Joker.Views.Items;

namespace BB.Features.Albums.Joker.Views
{
    internal interface IJokerAlbumSelectionItemView :
        IJokerSelectionItemView
    {
        IJokerAlbumSelectionItemView WithInnerView(
            IStickerContainerTemplateView stickerTemplateView);
    }
}
