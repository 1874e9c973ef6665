/*
 * Save-up market content view. It exposes a balance component, the current offer views, an instant
 * rewards component and a frame pulse, and it takes a SaveUpMarketConfig.
 */
using System.Collections.Generic;
using Monosyne;
using Monosyne.Actions.Interval;
using BB.Assets;
using BB.Features.SaveUpGame.Market.Views.Components;
using BB.Features.Views.Components;

namespace BB.Features.SaveUpGame.Market.Views
{
	interface ISaveUpMarketView : IContentView
	{
		ISaveUpMarketBalanceComponent BalanceComponent { get; }
		IReadOnlyList<ISaveUpMarketOfferView> OfferViews { get; }
		IRewardsComponent InstantRewardsComponent { get; }
		IFramePulse FramePulse { get; }

		void SetupConfig(SaveUpMarketConfig config);
		/// <summary>
		/// Both SetupOffers and UpdateOffers take the same list type, which lets the offer views be
		/// supplied first and refreshed later.
		/// </summary>
		void SetupOffers(IReadOnlyList<ISaveUpMarketOfferView> offerViews);
		void UpdateOffers(IReadOnlyList<ISaveUpMarketOfferView> offerViews);
		/// <summary>
		/// Returns an interval action for the instant purchase, so the caller can run or sequence
		/// it.
		/// </summary>
		AbstractIntervalAction GetInstantPurchaseAction();
	}
}
