/*
 * Pairs an achievement id with its rewards; PuzzleRackController matches a tier's achievement id
 * against this id to pick the rewards it shows.
 */
using BB.Features.Models.Rewards;
using BB.Features.User.Models;

namespace BB.Bingo.RoomModules.CollectionMechanics.Common.Models
{
    public class CollectionMechanicsTierRewardsModel
    {
        public readonly int AchievementId;
        public readonly RewardModel[] Rewards;

        public CollectionMechanicsTierRewardsModel(
            int achievementId,
            RewardModel[] rewards)
        {
            AchievementId = achievementId;
            Rewards = rewards;
        }
    }
}
