/*
 * Roll step of type CollectMissionRewards that carries skin and processed reward lists, a feed
 * post model and an int GoalId.
 */
using System.Collections.Generic;
using BB.Features.Dice.Communication.Dtos.Roll.Actions;
using BB.Features.Feed.Model;
using BB.Features.Models.Rewards;

namespace BB.Features.Dice.Communication.Models.Roll.Actions
{
    public class CollectMissionRewardsStepActionModel : StepActionModel
    {
        public readonly IReadOnlyList<RewardModel> RewardSkins;
        public readonly IReadOnlyList<RewardModel> ProcessedRewards;
        public readonly FeedpostModel Feedpost;
        public readonly int GoalId;

        /// <summary>
        /// The base constructor fixes the step type. The arguments are stored unchecked, and goalId
        /// is kept as given with no range check.
        /// </summary>
        public CollectMissionRewardsStepActionModel(
            IReadOnlyList<RewardModel> rewardSkins,
            IReadOnlyList<RewardModel> processedRewards,
            FeedpostModel feedpost,
            int goalId) : base(StepActionType.CollectMissionRewards)
        {
            this.RewardSkins = rewardSkins;
            this.ProcessedRewards = processedRewards;
            this.Feedpost = feedpost;
            this.GoalId = goalId;
        }
    }
}
