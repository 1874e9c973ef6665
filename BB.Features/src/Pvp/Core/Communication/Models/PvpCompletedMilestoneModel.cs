/*
 * Domain form of a completed milestone: its id, the arena it unlocks if any, and its skin and
 * processed rewards. PvpEventModel.IsLastMilestone matches it to progress milestones by Id.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.Pvp.Core.Communication.Models
{
    internal class PvpCompletedMilestoneModel
    {
        public readonly int Id;
        public readonly int? UnlockedArenaId;
        public readonly RewardModel[] RewardSkins;
        public readonly RewardModel[] ProcessedRewards;

        public PvpCompletedMilestoneModel(int id, int? unlockedArenaId, RewardModel[] rewardSkins, RewardModel[] processedRewards)
        {
            Id = id;
            UnlockedArenaId = unlockedArenaId;
            RewardSkins = rewardSkins;
            ProcessedRewards = processedRewards;
        }
    }
}
