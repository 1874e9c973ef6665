/*
 * Declares the side mission fly reward. It has a rewards component and a credits amount given as
 * text. Separate fly and collect interval actions exist for the rewards and for the credits.
 */
using BB.Assets;
using BB.Features.Views.Components;
using ContentSystem.Scenes;
using Monosyne.Actions.Interval;

namespace BB.Features.Dice.Common.Views
{
    internal interface ISideMissionFlyRewardView : IContentView
    {
        IRewardsComponent RewardComponents { get; }
        void SetCreditsAmount(string amount);

        AbstractIntervalAction GetFlyAction();
        AbstractIntervalAction GetCollectAction();
        AbstractIntervalAction GetCreditsFlyAction();
        AbstractIntervalAction GetCollectCreditsAction();
    }
}
