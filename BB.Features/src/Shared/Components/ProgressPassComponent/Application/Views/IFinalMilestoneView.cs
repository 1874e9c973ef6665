/*
 * A popup that can be shown and hidden, exposing a rewards component and set up with the highest
 * round number.
 */
using BB.Features.Utils.Showing.Views;
using BB.Features.Views.Components;

namespace BB.Features.Shared.Components.ProgressPassComponent.Application.Views
{
    internal interface IFinalMilestoneView : IShowablePopup, IHidablePopup
    {
        IRewardsComponent RewardsComponent { get; }
        void Setup(int maxRoundNumber);
    }
}
