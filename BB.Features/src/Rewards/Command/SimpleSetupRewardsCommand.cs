/*
 * Fills a rewards component synchronously. Each view comes from the factory's Create and each
 * description is made in TextModes.Normal, with no cancellation or wrapping step.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Models.Rewards;
using BB.Features.Views.Components;
using BB.Utils;

namespace BB.Features.Rewards.Command
{
    internal class SimpleSetupRewardsCommand : ISimpleSetupRewardsCommand
    {
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly IRewardDescriptionTextCreator _rewardDescriptionTextCreator;

        public SimpleSetupRewardsCommand(IRewardViewFactory rewardViewFactory,
            IRewardDescriptionTextCreator rewardDescriptionTextCreator)
        {
            _rewardViewFactory = rewardViewFactory;
            _rewardDescriptionTextCreator = rewardDescriptionTextCreator;
        }

        public void Execute(IRewardsComponent rewardsComponent, IEnumerable<RewardModel> rewards)
        {
            // The Select index is unused. The holders keep the input order and are all built
            // before the component receives them in one call.
            RewardViewDescriptionHolder[]  holders = rewards
                .Select((r, i) => CreateRewardViewDescription(r)).ToArray();
            rewardsComponent.SetViewsWithDescriptions(holders);
        }

        /// <summary>
        /// Unlike the base command pipeline, this path has no cancelled outcome, so nothing is ever
        /// disposed here.
        /// </summary>
        private RewardViewDescriptionHolder CreateRewardViewDescription(RewardModel rewardModel)
        {
            var view = _rewardViewFactory.Create(rewardModel);
            string description = _rewardDescriptionTextCreator.CreateSimple(rewardModel, TextModes.Normal);
            return new RewardViewDescriptionHolder(view, description);
        }
    }
}
