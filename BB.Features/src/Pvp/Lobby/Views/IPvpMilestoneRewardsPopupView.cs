/*
 * Milestone rewards popup that yields Unit as its result, can be cancelled, and exposes its
 * rewards component.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Views.Components;
using Monosyne;

namespace BB.Features.Pvp.Lobby.Views
{
    internal interface IPvpMilestoneRewardsPopupView : IContentViewWithResult<Unit>, ICancallable
    {
        IRewardsComponent RewardsComponent { get; }
    }
}
