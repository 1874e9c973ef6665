/*
 * Jackpot popup contract that combines auto-hide, result, cancel, show and hide popup behaviour,
 * with a rewards component and a write-only switch for showing credits flying.
 */
using BB.Assets;
using BB.Features.SaveUpGame.Common.Resources.Views.Popups;
using BB.Features.Utils.Showing.Views;
using BB.Features.Views.Components;
using BB.Controllers;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Features.PickCrab.Game.Resources.Popups
{
    internal interface IPickCrabGameJackpotPopupView
        : ISaveUpAutoHidablePopupView, IContentViewWithResult<Unit>, IContentView,
        IDisposableOwner, ICancallable, IHidablePopup, IShowablePopup
    {
        IRewardsComponent RewardsComponent { get; }

        bool ShowCreditsFlying { set; }
    }
}
