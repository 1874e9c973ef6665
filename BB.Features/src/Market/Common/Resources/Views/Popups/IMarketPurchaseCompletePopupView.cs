/*
 * Popup shown after a market purchase that exposes its rewards component. It yields a Unit result
 * and is ICancallable.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Views.Components;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Features.Market.Common.Resources.Views.Popups
{
    internal interface IMarketPurchaseCompletePopupView : IContentViewWithResult<Unit>, ICancallable
    {
        IRewardsComponent RewardComponent { get; }
    }
}
