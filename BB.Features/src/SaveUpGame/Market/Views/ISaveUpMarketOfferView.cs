/*
 * Market offer content view that exposes its tile size, layout node, reward component and price
 * component. OfferClicked passes an int.
 */
using System;
using BB.Assets;
using BB.Features.Views.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;

namespace BB.Features.SaveUpGame.Market.Views
{
	interface ISaveUpMarketOfferView : IContentView
	{
		event Action<int> OfferClicked;

		int TileSize { get; }
		LinearLayoutGroupNode LayoutItem { get; }
		IRewardsComponent OfferRewards { get; }
		IRewardsComponent Price { get; }

		/// <summary>
		/// Sets the tile size and offer number that TileSize and OfferClicked can then reflect.
		/// </summary>
		void Setup(int tileSize, int offerNumber);
	}
}
