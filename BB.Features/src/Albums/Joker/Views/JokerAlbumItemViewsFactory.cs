/*
 * Creates the two kinds of album joker item views. A selection item is a scroll-item sticker
 * template, built with a config that shows amount, rarity, tradability, the new flag, title and
 * index, sized, and wrapped in a selection view. An exchange item gets only its size here, and it
 * builds its own template when its data is set. Both views come from injected delegates.
 */
using System;
using BB.Features.Joker;
using Monosyne;
using BB.Assets;
using Core.Threading;
using Monosyne.Scene.V3;
using Monosyne.Scene.Components;
using BB.Features.Joker.Views;
using BB.Features.Joker.Views.Items;
using BB.Features.Joker.Views.Items.Data;
using BB.Features.Albums.Common.Stickers;
using BB.Features.Albums.Common.Stickers.Views;
using BB.Features.Albums.Common.Models;

namespace BB.Features.Albums.Joker.Views
{
    internal class JokerAlbumItemViewsFactory : IJokerItemViewsFactory
    {
        private readonly JokerFeatureInfo _featureInfo;
        private readonly IStickerContainerTemplateViewFactory _templateViewFactory;

        private readonly Func<IJokerAlbumSelectionItemView> _selectionViewFactory;
        private readonly Func<IJokerAlbumExchangeItemView> _exchangeViewFactory;

        public JokerAlbumItemViewsFactory(JokerFeatureInfo featureInfo,
                                          IStickerContainerTemplateViewFactory templateViewFactory,
                                          Func<IJokerAlbumSelectionItemView> selectionViewFactory,
                                          Func<IJokerAlbumExchangeItemView> exchangeViewFactory)
        {
	        _featureInfo = featureInfo;
	        _templateViewFactory = templateViewFactory;
	        _selectionViewFactory = selectionViewFactory;
	        _exchangeViewFactory = exchangeViewFactory;
        }

        private static readonly StickerViewElementsVisualizationConfig Config = new StickerViewElementsVisualizationConfig
        {
	        WithAmount = true,
	        WithRarity = true,
	        WithTradability = true,
	        WithNew = true,
	        WithTitle = true,
	        WithIndex = true
        };

		public IJokerSelectionItemView CreateSelectionItem(Size itemSize, Size containerSize)
		{
			// WithSizes runs before wrapping, so the template's nodes are already centered in its
			// container when the selection view adds it as a child.
			var template = _templateViewFactory.CreateScrollItem(_featureInfo.Id, Config).WithSizes(itemSize, containerSize);
			var selectionView = _selectionViewFactory();
			return selectionView.WithInnerView(template);
		}

		public IJokerExchangeItemView CreateExchangeItem(Size itemSize)
        {
	        // No template is made here; the exchange view creates one in each SetData call.
	        return _exchangeViewFactory.Invoke().WithSize(itemSize);
        }
    }
}
