/*
 * Handles the tier-points part of a reward list: it claims those rewards through the rewards
 * manager and animates their total on the dish while the tiers button plays its collect animation.
 * SetupView must run first so that both animation components exist. When the list holds no
 * tier-points rewards, nothing is claimed or animated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Features.Chef.Popup.Common.Presenters;
using BB.Features.Chef.Popup.Main.CollectRewards.TierPointsAnimator;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Utils;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Dish
{
    internal class ChefHandleTierPointsPresenter : IChefHandleRewardsPresenter, IChefViewPresenter<ContainerNode>
    {
        private readonly Func<ContainerNode, IChefTiersButtonAnimationComponent>
            _tiersButtonAnimationComponentFactory;

        private readonly Func<ContainerNode, IChefTierPointsAnimationComponent>
            _tierPointsAnimationComponentFactory;

        private readonly IRewardsManager _rewardsManager;
        private IChefTiersButtonAnimationComponent _tiersButtonAnimationComponent;
        private IChefTierPointsAnimationComponent _tierPointsAnimationComponent;

        public ChefHandleTierPointsPresenter(
            Func<ContainerNode, IChefTierPointsAnimationComponent> tierPointsAnimationComponentFactory,
            Func<ContainerNode, IChefTiersButtonAnimationComponent> tiersButtonAnimationComponentFactory,
            IRewardsManager rewardsManager
        )
        {
            _tierPointsAnimationComponentFactory = tierPointsAnimationComponentFactory;
            _tiersButtonAnimationComponentFactory = tiersButtonAnimationComponentFactory;
            _rewardsManager = rewardsManager;
        }

        public void SetupView(ContainerNode node)
        {
            _tierPointsAnimationComponent = _tierPointsAnimationComponentFactory(node);
            _tiersButtonAnimationComponent = _tiersButtonAnimationComponentFactory(node);
        }

        public Task HandleRewardsAsync(IEnumerable<RewardModel> rewards, bool isLightningModeEnabled = false)
        {
            // Only ChefTierPoints entries are kept; every other type in the same list is ignored
            // here.
            var tierPointsRewards = rewards.Where(r => r.Type == RewardType.ChefTierPoints).ToList();

            // To avoid if/else on the caller side we don't handle the case of an empty collection / list, and instead do a NOOP
            if (tierPointsRewards.IsNullOrEmpty())
            {
                return Task.CompletedTask;
            }

            // For example, two entries of 5 and 10 show 15.
            var totalRewardAmount = tierPointsRewards.Sum(r => r.Amount);

            // Claiming happens synchronously before either animation starts, so it neither waits
            // for nor depends on the animations finishing.
            _rewardsManager.ClaimRewards(tierPointsRewards);

            // Both animations run at once, and the returned task completes when the slower one
            // ends. The lightning flag reaches only the button animation.
            return Task.WhenAll(
                _tierPointsAnimationComponent.AnimateRewardTextAsync(totalRewardAmount),
                _tiersButtonAnimationComponent.PlayCollectTierPointsAsync(isLightningModeEnabled)
            );
        }
    }
}
