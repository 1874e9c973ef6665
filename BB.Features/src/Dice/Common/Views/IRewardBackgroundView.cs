/*
 * Declares a background view that takes a reward view to display.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.Dice.Common.Views
{
    internal interface IRewardBackgroundView : IContentView
    {
        void SetReward(IContentView rewardView);
    }
}
