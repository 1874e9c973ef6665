/*
 * Refund popup that yields Unit, can be cancelled, shown and hidden, and exposes a claim event, a
 * balance widget placeholder, a reward placeholder, a rewards component and a frame pulse.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Utils.Showing.Views;
using BB.Features.Views.Components;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Pvp.Lobby.Views
{
    internal interface IPvpRefundPopupView : IContentViewWithResult<Unit>, ICancallable, IShowablePopup, IHidablePopup
    {
        /// <summary>
        /// System.Action is fully qualified because this file does not import System.
        /// </summary>
        event System.Action ClaimButtonClicked;

        ContainerNode BalanceWidgetPlaceholder { get; }
        IRewardsComponent RewardsComponent { get; }
        ContainerNode RewardPlaceholder { get; }
        IFramePulse FramePulse { get; }
    }
}
