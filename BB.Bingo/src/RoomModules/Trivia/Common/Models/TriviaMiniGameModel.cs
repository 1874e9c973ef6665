/*
 * Mutable state of a trivia mini game: the tier table, current tier and progress, big reward
 * increment, and milestone rewards won so far. Setting the tier number also resolves the current
 * tier model from the table.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.Trivia.Common.Models
{

    internal class TriviaMiniGameModel
    {
        private int _currentTierNumber;

        public readonly Dictionary<int, TriviaTierModel> Tiers;

        public readonly TriviaQuestionModel FirstQuestion;

        public readonly IReadOnlyList<TriviaQuestionModel> OldFlowQuestions;

        public List<RewardModel> WonMilestonesRewards { get; } = new List<RewardModel>();

        public TriviaMiniGameModel(int currentTierNumber, int bigRewardIncrementValue,
            Dictionary<int, TriviaTierModel> tiers, int currentProgress, TriviaQuestionModel firstQuestion,
            IReadOnlyList<TriviaQuestionModel> oldFlowQuestions)
        {
            CurrentProgress = currentProgress;
            BigRewardIncrementValue = bigRewardIncrementValue;
            // Tiers must be assigned before CurrentTierNumber, because its setter looks the tier
            // up in this table.
            Tiers = tiers;
            CurrentTierNumber = currentTierNumber;
            FirstQuestion = firstQuestion;
            OldFlowQuestions = oldFlowQuestions;
        }

        public int BigRewardIncrementValue { get; set; }

        public TriviaTierModel CurrentTierModel { get; private set; }

        public int CurrentProgress { get; set; }

        /// <summary>
        /// The getter adds the increment to the tier's base amount, but the setter replaces only
        /// the increment. With a base of 100 and an increment of 20 it reads 120; setting 50 then
        /// makes it read 150.
        /// </summary>
        public int BigRewardAmount
        {
            get { return CurrentTierModel.BigReward.Amount + BigRewardIncrementValue; }
            set { BigRewardIncrementValue = value; }
        }
        

        public int CurrentTierNumber
        {
            get => _currentTierNumber;
            set
            {
                _currentTierNumber = value;
                CurrentTierModel = Tiers[_currentTierNumber];
            }
        }
    }
}
