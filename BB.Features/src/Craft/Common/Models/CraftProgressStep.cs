/*
 * Records one step of craft progress as before-and-after snapshots of round and inventory, with
 * the tier, map, feed post and reward ids that go with it, tagged by a step type.
 */
using BB.Features.Feed.Model;

namespace BB.Features.Craft.Common.Models
{
    internal class CraftProgressStep
    {
        public readonly CraftProgressStepType StepType;
        public readonly CraftTierModel CurrentTierState;
        public readonly CraftRoundModel PrevRoundState;
        public readonly CraftRoundModel CurrentRoundState;
        public readonly CraftInventoryModel PrevInventoryState;
        public readonly CraftInventoryModel CurrentInventoryState;
        public readonly CraftMapModel CurrentMap;
        public readonly FeedpostModel Feedpost;
        public readonly long[] RewardIds;

        /// <summary>
        /// Only stepType is required and all other parts default to null. CraftMiniGameAnimator
        /// reads the previous and current round and inventory states of every step, and the tier
        /// state of TierCompleted steps, so steps given to it must carry these.
        /// </summary>
        public CraftProgressStep(CraftProgressStepType stepType, CraftTierModel currentTierState = null,
            CraftRoundModel prevRoundState = null, CraftRoundModel currentRoundState = null,
            CraftInventoryModel prevInventoryState = null, CraftInventoryModel currentInventoryState = null,
            CraftMapModel currentMap = null, FeedpostModel feedpost = null, long[] rewardIds = null)
        {
            StepType = stepType;
            CurrentTierState = currentTierState;
            PrevRoundState = prevRoundState;
            CurrentRoundState = currentRoundState;
            PrevInventoryState = prevInventoryState;
            CurrentInventoryState = currentInventoryState;
            CurrentMap = currentMap;
            Feedpost = feedpost;
            RewardIds = rewardIds;
        }
    }
}
