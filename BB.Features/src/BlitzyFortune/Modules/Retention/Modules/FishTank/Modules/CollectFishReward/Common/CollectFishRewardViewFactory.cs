/*
 * Assembles the collect-fish-reward popup. It creates the popup from its resolved path and sets
 * the big fish skin, milestone day and fly trajectory. It then creates the particles view and the
 * ordinary fish view and attaches both to the popup. The skin index worked out from the fish count
 * drives both the popup skin state and the fish's entry in the animation config.
 */
using BB.Assets;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Common;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Communication.Models;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Modules.CollectFishReward.Views;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Views;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Views.Config;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Modules.CollectFishReward.Common
{
    internal class CollectFishRewardViewFactory : ICollectFishRewardViewFactory
    {
        private readonly IUiFactory _uiFactory;
        private readonly ICollectFishRewardPopupPathResolver _collectPopupPathResolver;
        private readonly ICollectFishRewardParticlesViewPathResolver _particlesViewPathResolver;
        private readonly IFishTankPathResolver _fishTankPathResolver;

        public CollectFishRewardViewFactory(
            IUiFactory uiFactory,
            ICollectFishRewardPopupPathResolver collectPopupPathResolver,
            ICollectFishRewardParticlesViewPathResolver particlesViewPathResolver,
            IFishTankPathResolver fishTankPathResolver
        )
        {
            _uiFactory = uiFactory;
            _collectPopupPathResolver = collectPopupPathResolver;
            _particlesViewPathResolver = particlesViewPathResolver;
            _fishTankPathResolver = fishTankPathResolver;
        }

        public ICollectFishRewardView CreateCollectFishRewardView(
            int fishCount, 
            int day, 
            FishTankSize fishTankSize, 
            FishTankAnimationConfig animationConfig
        )
        {
            var view = _uiFactory.Create<ICollectFishRewardView>(_collectPopupPathResolver.GetCollectFishRewardPopupPath());

            // Worked example: a fishCount of 5 gives skin index 3, and a fishCount of 2 gives 0.
            var bigFishRewardSkin = fishCount - 1 - 1; //-1 for adjustment to zero based and -1 for the reward which is yet to be collected  
            view.SetBigFishRewardSkin(bigFishRewardSkin);
            view.SetDay(day);
            view.SetFishRewardFlyTrajectory(fishTankSize);

            // The particles come from their own bundle path, separate from the popup, and the
            // popup parents them under its particles placeholder.
            var particlesView = _uiFactory.Create<ICollectFishRewardParticlesView>(_particlesViewPathResolver.GetCollectFishRewardParticlesViewPath());
            view.SetParticles(particlesView);
            
            var ordinaryFishView = _uiFactory.Create<IOrdinaryFishView>(_fishTankPathResolver.GetOrdinaryFishViewPath());
            
            // The fish gets the same index as the popup's big fish skin, so both show the same
            // fish.
            ordinaryFishView.SetSkin(bigFishRewardSkin);
            
            // The same index selects the idle animation and gaze direction, so OrdinaryFishes
            // needs an entry at every index the fish count can produce.
            var fishConfig = animationConfig.OrdinaryFishes[bigFishRewardSkin];
            ordinaryFishView.SetIdleState(fishConfig.IdleAnimationType);
            view.SetOrdinaryFishGazeDirection(fishConfig.GazeDirection);
            // Assigning this property also parents the fish under the popup's placeholder, and the
            // swim animation later reads that parent as its start point.
            view.OrdinaryFishView = ordinaryFishView;

            return view;
        }
    }
}
