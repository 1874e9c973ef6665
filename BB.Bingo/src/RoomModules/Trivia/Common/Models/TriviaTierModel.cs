/*
 * Immutable settings of one trivia tier: int-keyed milestone rewards, the big reward, an
 * increment, the question count and TimeLimitMs.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.Trivia.Common.Models
{
    internal class TriviaTierModel
    {
        /// <summary>
        /// When this dictionary is passed to TriviaViewsFactory.CreateMilestonesRewardsAsync, its
        /// keys become the keys of the built views.
        /// </summary>
        public readonly Dictionary<int, RewardsInfoModel> MilestoneRewards;
        public readonly BigRewardModel BigReward;
        public readonly int Increment;

        public readonly int QuestionsAmount;
        public readonly int TimeLimitMs;

        public TriviaTierModel(Dictionary<int, RewardsInfoModel> milestoneRewards, BigRewardModel bigRewardModel, int increment, int questionsAmount, int timeLimitMs)
        {
            BigReward = bigRewardModel;
            MilestoneRewards = milestoneRewards;
            Increment = increment;
            QuestionsAmount = questionsAmount;
            TimeLimitMs = timeLimitMs;
        }
    }
}
