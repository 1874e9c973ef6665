/*
 * Describes one milestone on the progress track. It holds its start and end positions, its type
 * and win type, its current and previous rewards, and an optional extra reward.
 */
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Models.Rewards;
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.BingoProgressive.Common.Models
{
    class BingoProgressiveMilestoneModel
    {
        public readonly int StartProgressPosition;
        public readonly int EndProgressPosition;
        /// <summary>
        /// The length of the milestone span. For example, a start of 100 and an end of 250 give
        /// 150.
        /// </summary>
        public int TotalProgress => EndProgressPosition - StartProgressPosition;
        public readonly int MilestoneType;

        public readonly MilestoneWinType WinType;
        public readonly IReadOnlyCollection<RewardModel> CurrentRewards;
        public readonly IReadOnlyCollection<RewardModel> PreviousRewards;
        public readonly RewardModel AdditionalReward;

        /// <summary>
        /// Unlike the readonly fields, these two are set after construction.
        /// </summary>
        public bool IsCompleted { get; set; }
        public int Index { get; set; }

        public BingoProgressiveMilestoneModel(
            int startProgressPosition,
            int endProgressPosition,
            int milestoneType,
            MilestoneWinType winType,
            IReadOnlyCollection<RewardModel> currentRewards,
            IReadOnlyCollection<RewardModel> previousRewards,
            RewardModel additionalReward)
        {
            StartProgressPosition = startProgressPosition;
            EndProgressPosition = endProgressPosition;
            MilestoneType = milestoneType;
            WinType = winType;
            CurrentRewards = currentRewards;
            PreviousRewards = previousRewards;
            AdditionalReward = additionalReward;
        }
    }
}
