/*
 * Carries the credit reward, chest rewards and optional reward container for the Doors win
 * summary, and passes the base class one combined reward list.
 */
using System.Collections.Generic;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.Doors.RoundSummary
{
    public class DoorsWinStateParameters : RoundSummaryStateParameters
    {
        public readonly RewardModel CreditReward;
        public readonly IReadOnlyList<RewardModel> ChestRewards;
        public readonly RewardModel RewardContainer;

        /// <summary>
        /// The base list copies chestRewards and then appends creditReward, so two chests give
        /// three entries with the credit last; RewardContainer is left out, and a null chestRewards
        /// makes the List constructor throw.
        /// </summary>
        public DoorsWinStateParameters(RewardModel creditReward, IReadOnlyList<RewardModel> chestRewards, RewardModel rewardContainer) : 
            base(new List<RewardModel>(chestRewards) {creditReward})
        {
            CreditReward = creditReward;
            ChestRewards = chestRewards;
            RewardContainer = rewardContainer;
        }

        public bool HasRewardContainer => RewardContainer != null;
    }
}
