/*
 * Rewards for the round. The converter builds this only when the DTO has rewards and returns null
 * otherwise.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.Minions.Common.Models
{
    internal class MinionsSummaryModel
    {
        public readonly IReadOnlyList<RewardModel> RoundRewards;

        public MinionsSummaryModel(IReadOnlyList<RewardModel> roundRewards)
        {
            RoundRewards = roundRewards;
        }
    }
}
