/*
 * Declares a fly reward view that exposes a rewards component and returns four interval actions
 * for the reward and credits fly and collect steps. It takes the credits amount as a string, so
 * any number formatting happens in the caller.
 */
using BB.Assets;
using BB.Features.Views.Components;
using ContentSystem.Scenes;
using Monosyne.Actions.Interval;

namespace BB.Features.Dice.Adventure.Views
{
    internal interface IAdventureSideMissionFlyRewardView : IContentView, IDisposableOwner
    {
        IRewardsComponent RewardComponents { get; }

        void SetCreditsAmount(string amount);

        AbstractIntervalAction GetFlyAction();

        AbstractIntervalAction GetCollectAction();

        AbstractIntervalAction GetCreditsFlyAction();

        AbstractIntervalAction GetCollectCreditsAction();
    }
}
