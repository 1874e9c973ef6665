/*
 * A joker item view model that also carries the album sticker view model, which the album
 * selection and exchange views cast to and read.
 */
using BB.Features.Albums.Common.Models;
using BB.Features.Joker.Communication;
using BB.Features.Joker.Views.Items.Data;

namespace BB.Features.Albums.Joker.Views.Items.Data
{
    internal class JokerAlbumItemViewModel : JokerItemViewModel
    {
        public readonly StickerViewModel StickerViewModel;

        public JokerAlbumItemViewModel(JokerExchangeItemModel itemInfo, StickerViewModel stickerViewModel) : base(itemInfo)
        {
	        StickerViewModel = stickerViewModel;
        }
    }
}
