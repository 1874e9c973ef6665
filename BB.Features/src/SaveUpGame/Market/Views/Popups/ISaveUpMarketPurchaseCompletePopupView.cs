/*
 * Cancellable popup that appears after a market purchase, with a Unit result. It exposes the
 * rewards component it shows.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Views.Components;
using Monosyne;

namespace BB.Features.SaveUpGame.Market.Views.Popups
{
	interface ISaveUpMarketPurchaseCompletePopupView : IContentViewWithResult<Unit>, ICancallable
	{
		IRewardsComponent RewardComponent { get; }
	}
}
