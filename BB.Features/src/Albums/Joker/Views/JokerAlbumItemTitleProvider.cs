/*
 * Builds a joker item's title from its sticker in the facade. For example, StickerIndex 7 and the
 * name Snowman give "7. Snowman". An id the facade did not load throws.
 */
using System;
using BB.Features.Albums.Joker.Infra;
using BB.Features.Joker.Views.Items;

namespace BB.Features.Albums.Joker.Views
{
    internal class JokerAlbumItemTitleProvider : IJokerItemTitleProvider
    {
        private readonly IJokerAlbumDataFacade _dataFacade;
        
        public JokerAlbumItemTitleProvider(IJokerAlbumDataFacade dataFacade)
        {
            _dataFacade = dataFacade;
        }

        public string GetItemTitle(int itemId)
        {
            var stickerModel = _dataFacade.GetStickerModel(itemId);
            return String.Format("{0}. {1}", stickerModel.StickerIndex, stickerModel.Name);
        }
    }
}
