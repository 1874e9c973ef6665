/*
 * Blast reward-win popup that completes with Unit, can be cancelled, and exposes its
 * IRewardsComponent.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Views.Components;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Actions;

namespace BB.Features.Blast.Common.Minigame.Popups.Views
{
    internal interface IBlastRewardWinPopupView : IContentViewWithResult<Unit>, ICancallable
    {
        IRewardsComponent RewardsComponent { get; }
    }
}
