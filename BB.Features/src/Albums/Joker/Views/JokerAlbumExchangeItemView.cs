/*
 * Shows the sticker that a joker exchange produces. WithSize stores the item size and must run
 * before SetData, or the template gets a default size. Each SetData call asks the factory for a
 * new container template with a rarity-and-static config, adds it to the content, and sizes both
 * its sticker and its container to the item size. It then passes the template a copy of the
 * sticker model.
 */
using Monosyne;
using BB.Assets;
using Monosyne.Pool;
using BB.Features.Joker;
using Monosyne.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.Components;
using Monosyne.Scene.Utils;
using BB.Features.Joker.Views.Items;
using BB.Features.Joker.Views.Items.Data;
using BB.MonosyneExt.Utils;
using BB.Features.Albums.Common.Stickers;
using BB.Utils;
using BB.Features.Albums.Common.Stickers.Views;
using BB.Features.Albums.Common.Models;
using BB.Features.Albums.Joker.Views.Items.Data;

namespace BB.Features.Albums.Joker.Views
{
    internal class JokerAlbumExchangeItemView : ContentViewBase, IJokerAlbumExchangeItemView
    {
        private readonly JokerFeatureInfo _featureInfo;
        private readonly IStickerContainerTemplateViewFactory _templateViewFactory;
        private Size _itemSize;

        public JokerAlbumExchangeItemView(Game game, JokerFeatureInfo featureInfo, IStickerContainerTemplateViewFactory templateViewFactory)
        {
	        _featureInfo = featureInfo;
	        _templateViewFactory = templateViewFactory;
            Content = new ContainerNode(game);
        }

        public override ContainerNode Content { get; }

        public void SetData(JokerItemViewModel itemModel)
        {
			// The cast throws for any view model that is not a JokerAlbumItemViewModel.
			var itemViewModel = (JokerAlbumItemViewModel)itemModel;
			var template = _templateViewFactory.Create(_featureInfo.Id, Config);
			Content.AddChild(template);
			// The sticker size equals the container size, so a centering template such as the
			// Holiday one puts the sticker at offset zero.
			template.WithSizes(_itemSize, _itemSize);
			// The template keeps the model and may read it after its view loads, so it gets a copy
			// with an amount of 1; the shared view model keeps the owned amount.
			var sticker = itemViewModel.StickerViewModel;
			template.SetData(new StickerViewModel
			{
				Index = sticker.Index, Id = sticker.Id, AlbumId = sticker.AlbumId, SetId = sticker.SetId, Name = sticker.Name,
				Rarity = sticker.Rarity, IsTradable = sticker.IsTradable, IsGiftable = sticker.IsGiftable, Amount = 1,
				IsNew = sticker.IsNew, Description = sticker.Description, StickerIndex = sticker.StickerIndex
			}, 2);
        }

        public IJokerAlbumExchangeItemView WithSize(Size itemSize)
        {
	        _itemSize = itemSize;
	        return this;
        }

        /// <summary>
        /// This config shows only rarity and the static image, fewer elements than the selection
        /// items show.
        /// </summary>
        private static readonly StickerViewElementsVisualizationConfig Config = new StickerViewElementsVisualizationConfig
        {
	        WithRarity = true,
	        WithStatic = true
        };
    }
}
