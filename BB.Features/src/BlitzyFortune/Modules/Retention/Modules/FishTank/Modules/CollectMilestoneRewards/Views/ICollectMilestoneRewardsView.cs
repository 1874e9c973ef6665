/*
 * A milestone rewards view that exposes its rewards component, sets the box skin and the box fly
 * trajectory for a tank size, and returns the collect animation as an action.
 */
using BB.Assets;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Communication.Models;
using BB.Features.Views.Components;
using ContentSystem.Scenes;
using Monosyne.Actions;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Modules.CollectMilestoneRewards.Views
{
    internal interface ICollectMilestoneRewardsView : IContentView
    {
        IRewardsComponent RewardsComponent { get; }

        void SetRewardBoxSkin(
            string skin);

        void SetRewardBoxFlyTrajectory(
            FishTankSize fishTankSize);

        AbstractAction GetCollectMilestoneRewardsAnimation();
    }
}
