/*
 * Pairs a creature id with the reward types it gives. The converter passes the DTO's rewards value
 * straight into this constructor.
 */
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.Minions.Common.Models.Actions
{
    internal class MinionsCreatureRewardModel
    {
        public readonly int CreatureId;
        public readonly RewardType[] RewardTypes;

        public MinionsCreatureRewardModel(int creatureId, RewardType[] rewardTypes)
        {
            CreatureId = creatureId;
            RewardTypes = rewardTypes;
        }
    }
}
