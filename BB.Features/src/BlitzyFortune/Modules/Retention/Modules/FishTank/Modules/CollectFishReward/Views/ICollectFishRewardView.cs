/*
 * A reward view set up through setters for the day, the big fish skin, the fly trajectory for a
 * tank size, the particles view and the ordinary fish gaze. GetCollectFishRewardAnimation returns
 * the collect animation as an action for the caller to run.
 */
using BB.Assets;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Communication.Models;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Views;
using ContentSystem.Scenes;
using Monosyne.Actions;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Modules.CollectFishReward.Views
{
    internal interface ICollectFishRewardView : IContentView
    {
        /// <summary>
        /// Read-write, so the caller supplies or replaces the ordinary fish view; its gaze is set
        /// separately through SetOrdinaryFishGazeDirection.
        /// </summary>
        IOrdinaryFishView OrdinaryFishView { get; set; }

        void SetDay(
            int day);

        void SetBigFishRewardSkin(
            int fishNumber);

        void SetFishRewardFlyTrajectory(
            FishTankSize fishTankSize);

        void SetParticles(
            ICollectFishRewardParticlesView particlesView);

        void SetOrdinaryFishGazeDirection(
            string gazeDirection);

        AbstractAction GetCollectFishRewardAnimation();
    }
}
