/*
 * Declares an internal content view that holds a rewards component and a fly action, along with
 * that action's duration in milliseconds.
 */
using BB.Assets;
using BB.Features.Views.Components;
using Monosyne.Actions;

namespace BB.Features.SaveUpGame.Animations.Views
{
    internal interface ISaveUpFlyRewardView : IContentView
    {
        IRewardsComponent RewardsComponent { get; }

        float FlyActionDurationMs { get; }

        AbstractAction GetFlyAction();
    }
}
