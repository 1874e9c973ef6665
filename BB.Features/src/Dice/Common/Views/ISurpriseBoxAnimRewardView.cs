/*
 * Extends the fly reward view with a rewards component, an amount set as text and a plain action
 * for the credits landing.
 */
using BB.Assets;
using BB.Features.Views.Components;
using ContentSystem.Scenes;
using Monosyne.Actions;

namespace BB.Features.Dice.Common.Views
{
    internal interface ISurpriseBoxAnimRewardView : IFlyAnimRewardView
    {
        IRewardsComponent RewardsComponent { get; }

        void SetRewardAmount(string amount);

        AbstractAction GetCreditsLandAction();
    }
}
