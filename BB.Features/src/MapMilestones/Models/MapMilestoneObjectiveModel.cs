/*
 * Holds one milestone objective. The id, required progress, tier and rewards are readonly, while
 * the collected and viewed flags are public writable fields that can be changed on the existing
 * object.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Features.MapMilestones.Models
{
    public class MapMilestoneObjectiveModel
    {
        public readonly int ObjectiveId;
        public readonly int RequiredProgress;
        public readonly MapMilestoneObjectiveType Type;
        public readonly IReadOnlyList<RewardModel> Rewards;
        public bool IsCollected;
        public bool IsViewed;

        /// <summary>
        /// Both flags default to false when they are left out.
        /// </summary>
        public MapMilestoneObjectiveModel(int objectiveId, int requiredProgress, MapMilestoneObjectiveType type, IReadOnlyList<RewardModel> rewards, bool isCollected = false, bool isViewed = false)
        {
            ObjectiveId = objectiveId;
            RequiredProgress = requiredProgress;
            Type = type;
            Rewards = rewards;
            IsCollected = isCollected;
            IsViewed = isViewed;
        }

        /// <summary>
        /// The text form leaves out the rewards.
        /// </summary>
        public override string ToString()
        {
            return $"{nameof(ObjectiveId)}: {ObjectiveId}, {nameof(RequiredProgress)}: {RequiredProgress}, {nameof(Type)}: {Type}, {nameof(IsCollected)}: {IsCollected}, {nameof(IsViewed)}: {IsViewed}";
        }
    }
}
