/*
 * Grand reward component with a rewards component, a settable world position, and not-finish,
 * finish and transition-to-finish states.
 */
using BB.Features.Views.Components;
using Monosyne;

namespace BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views
{
    internal interface IThanksgivingMiniGameGrandRewardComponent
    {
        IRewardsComponent RewardsComponent { get; }
        Vector2D WorldPosition { get; set; }

        void SetNotFinishState();
        void SetFinishState();
        void SetToFinishTransitionState();
    }
}
