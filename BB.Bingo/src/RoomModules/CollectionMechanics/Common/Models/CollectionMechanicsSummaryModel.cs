/*
 * Holds the per-tier reward entries and a dictionary from achievement id to rewards, both fixed at
 * construction.
 */
using BB.Features.Models.Rewards;
using System.Collections.Generic;
using System.Linq;

namespace BB.Bingo.RoomModules.CollectionMechanics.Common.Models
{
    public class CollectionMechanicsSummaryModel
    {
        public readonly IReadOnlyList<CollectionMechanicsTierRewardsModel> Rewards;
        public readonly IReadOnlyDictionary<int, RewardModel[]> RewardsByAchievement;

        public CollectionMechanicsSummaryModel(
            IReadOnlyList<CollectionMechanicsTierRewardsModel> rewards)
        {
            Rewards = rewards;
            // ToDictionary throws on duplicate achievement ids, so every entry must carry a
            // distinct id.
            RewardsByAchievement = rewards.ToDictionary(x => x.AchievementId, x => x.Rewards);
        }
    }
}
