/*
 * Describes one bar segment of the progressive summary: the range it fills within a milestone of
 * size Max, the milestone types used for the item views, and the rewards that mark it completed.
 */
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.BingoProgressive.RoundSummary
{
    internal class MilestoneSummaryProgress
    {
        public readonly int From;
        public readonly int To;
        public readonly int Max;
        public readonly RewardModel Reward;
        public readonly RewardModel AdditionalReward;
        public readonly bool IsJackpot;

        public readonly int MilestoneType;
        public readonly int? PreviousMilestoneType;

        public MilestoneSummaryProgress(int from, int to, int max, int milestoneType, int? previousMilestoneType,
            RewardModel reward = null, RewardModel additionalReward = null, bool isJackpot = false)
        {
            From = from;
            To = to;
            Max = max;
            IsJackpot = isJackpot;
            Reward = reward;
            AdditionalReward = additionalReward;
            PreviousMilestoneType = previousMilestoneType;
            MilestoneType = milestoneType;
        }

        /// <summary>
        /// The factory passes a reward only for segments that finish their milestone.
        /// </summary>
        public bool IsCompleted => Reward != null;
        public bool IsAdditionalRewardReceived => AdditionalReward != null;
        /// <summary>
        /// Distance the bar fills, which scales the fill time; From 70 and To 100 gives 30.
        /// </summary>
        public int Total => To - From;
        /// <summary>
        /// When there is no previous type, only the end item view is shown.
        /// </summary>
        public bool IsFirstMilestone => !PreviousMilestoneType.HasValue;
    }
}
