/*
 * Turns exchange items into album item view models by pairing each one with its sticker model from
 * the shared facade.
 */
using BB.Features.Joker.Communication;
using BB.Features.Joker.Views.Items.Data;
using BB.Features.Albums.Joker.Infra;
using Core.Utils;

namespace BB.Features.Albums.Joker.Views.Items.Data
{
    internal class JokerAlbumPageItemViewModelFactory : IJokerPageItemViewModelFactory
    {
        private readonly IJokerAlbumDataFacade _dataFacade;

        public JokerAlbumPageItemViewModelFactory(IJokerAlbumDataFacade dataFacade)
        {
	        _dataFacade = dataFacade;
        }

        public JokerItemViewModel Create(JokerExchangeItemModel model)
        {
            // The lookup throws if ItemId is not a sticker id the facade loaded.
            return new JokerAlbumItemViewModel(model, _dataFacade.GetStickerModel(model.ItemId));
        }
    }
}
