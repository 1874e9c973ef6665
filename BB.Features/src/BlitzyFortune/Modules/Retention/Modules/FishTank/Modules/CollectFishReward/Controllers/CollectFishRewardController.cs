/*
 * Drives the collect-fish-reward popup. On initialize it reads the fish count, current milestone
 * step and tank size from the retention model in the opening state, builds the popup through the
 * view factory and registers the popup's animations with the opening animator. Start and stop add
 * the popup to the canvas and remove it, and dispose releases it. The new fish's swim into the
 * tank is split into a start action and a completion action, which are registered at two different
 * opening priorities.
 */
using BB.Features.BlitzyFortune.Common;
using BB.Features.BlitzyFortune.Modules.Retention.Communication.Models;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Modules.CollectFishReward.Common;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Modules.CollectFishReward.Views;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Views;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Views.Config;
using BB.Features.BlitzyFortune.Views.Animations;
using BB.Assets;
using BB.Controllers;
using Monosyne.Scene.V3;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Modules.CollectFishReward.Controllers
{
    internal class CollectFishRewardController : ControllerBase
    {
        private readonly Parameters _parameters;
        
        private readonly ICollectFishRewardViewFactory _collectFinalMilestoneRewardsViewFactory;
        private readonly IBlitzyFortuneAnimator _blitzyFortuneAnimator;
        private readonly ICollectFishRewardAnimationFactory _collectFishRewardAnimationFactory;

        /// <summary>
        /// Captured once in the constructor, so later changes to OpenState.RetentionModel are not
        /// seen by this controller.
        /// </summary>
        private readonly RetentionModel _retentionModel;
        
        private ICollectFishRewardView _collectFishRewardView;

        public CollectFishRewardController(
            Parameters parameters,
            IBlitzyFortuneContext blitzyFortuneContext,
            ICollectFishRewardViewFactory collectFinalMilestoneRewardsViewFactory,
            IBlitzyFortuneAnimator blitzyFortuneAnimator,
            ICollectFishRewardAnimationFactory collectFishRewardAnimationFactory
        )
        {
            _parameters = parameters;
            _collectFinalMilestoneRewardsViewFactory = collectFinalMilestoneRewardsViewFactory;
            _blitzyFortuneAnimator = blitzyFortuneAnimator;
            _collectFishRewardAnimationFactory = collectFishRewardAnimationFactory;

            _retentionModel = blitzyFortuneContext.OpenState.RetentionModel;
        }
        
        protected override void OnInitialize()
        {
            // The fish count comes from the updates while milestone and size come from the state.
            // The factory treats this count as already including the fish being collected.
            var currentFishCount = _retentionModel.RetentionUpdates.FishTankProgress.CurrentFishCount;
            var currentMilestone = _retentionModel.RetentionState.MilestonesState.CurrentStep;
            var fishTankSize = _retentionModel.RetentionState.FishTankState.Size;
            
            // The milestone step is passed as the day shown in the popup's text.
            _collectFishRewardView = _collectFinalMilestoneRewardsViewFactory.CreateCollectFishRewardView(currentFishCount, currentMilestone, fishTankSize, _parameters.AnimationConfig);

            // Registration must follow view creation, because the animations read the popup and
            // its ordinary fish view.
            RegisterAnimations();
        }

        protected override void OnStart()
        {
            Canvas.AddChild(_collectFishRewardView);
        }

        protected override void OnStop()
        {
            Canvas.RemoveChild(_collectFishRewardView);
        }

        protected override void OnDispose()
        {
            // Needed because the container registration marks the popup ExternallyOwned.
            _collectFishRewardView.Dispose();
        }

        private void RegisterAnimations()
        {
            _blitzyFortuneAnimator.RegisterOpeningAnimation(_collectFishRewardView.GetCollectFishRewardAnimation(), BlitzyFortuneOpeningAnimationsPriority.CollectFishRewardAnimation);
    
            // The fish's current parent is captured during this call, so it is the popup's fish
            // placeholder set by the factory, not the tank.
            var (startSwimAction, endSwimAction) = _collectFishRewardAnimationFactory.GetNewFishSwimsToCorrectPositionAnimation(
                _collectFishRewardView.OrdinaryFishView,
                _parameters.FishTankPlaceholderForNewFish,
                _parameters.FishTankPlaceholderForNewFishReachDurationMs
            );

            // The start action only launches the move and finishes at once, so the opening
            // sequence carries on while the fish swims.
            _blitzyFortuneAnimator.RegisterOpeningAnimation(startSwimAction, BlitzyFortuneOpeningAnimationsPriority.HideRegularWheelAnimation);
            // The end action waits until the move reports done, then hands the fish node and its
            // ownership to the tank placeholder.
            _blitzyFortuneAnimator.RegisterOpeningAnimation(endSwimAction, BlitzyFortuneOpeningAnimationsPriority.ShowFinalMilestoneWheelAnimation);
        }

        /// <summary>
        /// Values supplied by the caller. The placeholder is the swim's destination, and the
        /// duration goes unchanged into the linear move.
        /// </summary>
        public class Parameters
        {
            public readonly ContainerNode FishTankPlaceholderForNewFish;
            public readonly float FishTankPlaceholderForNewFishReachDurationMs;
            public readonly FishTankAnimationConfig AnimationConfig;

            public Parameters(
                ContainerNode fishTankPlaceholderForNewFish,
                float fishTankPlaceholderForNewFishReachDurationMs,
                FishTankAnimationConfig animationConfig)
            {
                FishTankPlaceholderForNewFish = fishTankPlaceholderForNewFish;
                FishTankPlaceholderForNewFishReachDurationMs = fishTankPlaceholderForNewFishReachDurationMs;
                AnimationConfig = animationConfig;
            }
        }
    }
}
