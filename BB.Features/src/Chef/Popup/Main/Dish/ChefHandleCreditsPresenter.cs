/*
 * Turns the credits part of a reward list into one animated total on the dish view. SetupView must
 * build the animation component from the view node before HandleRewardsAsync receives any credits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Features.Chef.Popup.Common.Presenters;
using BB.Features.Models.Rewards;
using BB.Utils;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Dish
{
    internal class ChefHandleCreditsPresenter : IChefHandleRewardsPresenter, IChefViewPresenter<ContainerNode>
    {
        private readonly Func<ContainerNode, IChefCreditsAnimationComponent> _chefCreditsAnimationComponentFactory;
        private IChefCreditsAnimationComponent _chefCreditsAnimationComponent;

        public ChefHandleCreditsPresenter(
            Func<ContainerNode, IChefCreditsAnimationComponent> chefCreditsAnimationComponentFactory
        )
        {
            _chefCreditsAnimationComponentFactory = chefCreditsAnimationComponentFactory;
        }

        public void SetupView(ContainerNode node)
        {
            _chefCreditsAnimationComponent = _chefCreditsAnimationComponentFactory(node);
        }

        public Task HandleRewardsAsync(IEnumerable<RewardModel> rewards, bool isLightningModeEnabled = false)
        {
            // ToList materializes the filter once, so the emptiness check and the sum below do not
            // enumerate the rewards twice.
            var creditsRewards = rewards.Where(r => r.Type == RewardType.Credits).ToList();

            // To avoid if/else on the caller side we don't handle the case of an empty collection / list, and instead do a NOOP
            if (creditsRewards.IsNullOrEmpty())
            {
                return Task.CompletedTask;
            }

            // The amounts of all credits entries are added, e.g. entries of 100 and 250 animate as
            // 350; other reward types are ignored.
            var totalRewardAmount = creditsRewards.Sum(r => r.Amount);

            return _chefCreditsAnimationComponent.AnimateRewardTextAsync(totalRewardAmount);
        }
    }
}
