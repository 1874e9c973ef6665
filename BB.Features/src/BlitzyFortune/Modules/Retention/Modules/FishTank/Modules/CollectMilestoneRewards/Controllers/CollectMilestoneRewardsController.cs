/*
 * Shows the milestone-reward collect animation when the feature opens, then claims the rewards
 * once it has played. On initialize it reads the milestone rewards, the current step's position
 * among the configured milestones and the fish tank size from the retention model. It asks the
 * factory for a view and registers an opening animation that plays the view's animation and then
 * claims. OnStart and OnStop add and remove that view on the canvas and OnDispose disposes it, so
 * all three depend on OnInitialize having run first.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Controllers;
using BB.Features.BlitzyFortune.Common;
using BB.Features.BlitzyFortune.Modules.Retention.Communication.Models;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Communication.Models;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Modules.CollectMilestoneRewards.Common;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Modules.CollectMilestoneRewards.Views;
using BB.Features.BlitzyFortune.Modules.Retention.Modules.RetentionProgress.Communication.Models;
using BB.Features.BlitzyFortune.Views.Animations;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Utils;
using Monosyne.Actions;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Modules.CollectMilestoneRewards.Controllers
{
    internal class CollectMilestoneRewardsController : ControllerBase
    {
        private readonly ICollectMilestoneRewardsViewFactory _collectMilestoneRewardsViewFactory;
        private readonly IBlitzyFortuneAnimator _blitzyFortuneAnimator;
        private readonly IRewardsManager _rewardsManager;
        private readonly RetentionModel _retentionModel;

        /// <summary>
        /// Set only in OnInitialize; the start, stop and dispose steps use it without a null check.
        /// </summary>
        private ICollectMilestoneRewardsView _collectMilestoneRewardsView;

        public CollectMilestoneRewardsController(
            IBlitzyFortuneContext blitzyFortuneContext, 
            ICollectMilestoneRewardsViewFactory collectMilestoneRewardsViewFactory, 
            IBlitzyFortuneAnimator blitzyFortuneAnimator, 
            IRewardsManager rewardsManager)
        {
            _collectMilestoneRewardsViewFactory = collectMilestoneRewardsViewFactory;
            _blitzyFortuneAnimator = blitzyFortuneAnimator;
            _rewardsManager = rewardsManager;
            _retentionModel = blitzyFortuneContext.OpenState.RetentionModel;
        }

        protected override void OnInitialize()
        {
            MilestonesProgressModel milestonesOriginalReward = _retentionModel.RetentionUpdates.MilestonesProgress;
            RewardModel[] rewards = milestonesOriginalReward.MilestoneRewards;

            RetentionConfigurationModel retentionConfigurationModel = _retentionModel.RetentionConfiguration;
            // The position of the current step in the configured milestones. For milestones 5, 10,
            // 20 and a current step of 10, the index is 1.
            int index = retentionConfigurationModel.Milestones.IndexOf(milestonesOriginalReward.CurrentStep);
            FishTankSize fishTankSize = _retentionModel.RetentionState.FishTankState.Size;

            _collectMilestoneRewardsView = _collectMilestoneRewardsViewFactory.CreateCollectMilestoneRewardsView(
                rewards,
                index,
                retentionConfigurationModel.ConfigName, 
                fishTankSize);

            // The claim sits inside the sequence after the view's animation, so rewards are
            // claimed when that animation finishes rather than when the controller initializes.
            // The priority places this among the other opening animations.
            _blitzyFortuneAnimator.RegisterOpeningAnimation(
                new Sequence(
                    _collectMilestoneRewardsView.GetCollectMilestoneRewardsAnimation(),
                    new FuncAction(() => ClaimRewards(rewards))),
                BlitzyFortuneOpeningAnimationsPriority.CollectMilestoneRewardAnimation);
        }

        protected override void OnStart()
        {
            Canvas.AddChild(_collectMilestoneRewardsView);
        }

        protected override void OnStop()
        {
            Canvas.RemoveChild(_collectMilestoneRewardsView);
        }

        protected override void OnDispose()
        {
            _collectMilestoneRewardsView.Dispose();
        }

        /// <summary>
        /// Takes the same rewards array captured in OnInitialize, so the claimed set is the one the
        /// view was built from.
        /// </summary>
        private void ClaimRewards(RewardModel[] rewards)
        {
            // Looks up the manager's own reward entries by the ids of the milestone rewards, then
            // claims that list rather than the model's reward objects.
            List<RewardModel> rewardList = _rewardsManager.List(rewards.SelectArray(x => x.Id)).ToList(rewards.Length);
            _rewardsManager.ClaimRewards(rewardList);
        }
    }
}
