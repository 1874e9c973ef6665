/*
 * Roll step of type CollectEventRewards that carries two reward lists, RewardSkins and
 * ProcessedRewards, plus a feed post model.
 */
using System.Collections.Generic;
using BB.Features.Dice.Communication.Dtos.Roll.Actions;
using BB.Features.Feed.Model;
using BB.Features.Models.Rewards;

namespace BB.Features.Dice.Communication.Models.Roll.Actions
{
    public class CollectEventRewardsStepActionModel : StepActionModel
    {
        public readonly IReadOnlyList<RewardModel> RewardSkins;
        public readonly IReadOnlyList<RewardModel> ProcessedRewards;
        public readonly FeedpostModel Feedpost;

        /// <summary>
        /// The base constructor fixes the step type. The lists and feed post are stored as
        /// references without checks, so any of them may be null.
        /// </summary>
        public CollectEventRewardsStepActionModel(
            IReadOnlyList<RewardModel> rewardSkins,
            IReadOnlyList<RewardModel> processedRewards,
            FeedpostModel feedpost) : base(StepActionType.CollectEventRewards)
        {
            this.RewardSkins = rewardSkins;
            this.ProcessedRewards = processedRewards;
            this.Feedpost = feedpost;
        }
    }
}
