/*
 * Read-only display form of an objective. It adds the flags for collected, ready-to-collect and
 * target objective, plus a second, optional reward list for grouped rewards.
 */
using System;
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Features.MapMilestones.Models
{
    public class MapMilestoneObjectiveViewModel
    {
        public readonly int ObjectiveId;
        public readonly int RequiredProgress;
        public readonly MapMilestoneObjectiveType Type;
        public readonly IReadOnlyList<RewardModel> Rewards;
        public readonly bool Collected;
        public readonly bool ReadyToCollect;
        public readonly bool TargetObjective;
        public readonly IReadOnlyList<RewardModel> GroupedRewards;

        /// <summary>
        /// Passing null, or leaving out groupedRewards, stores an empty array. That means
        /// GroupedRewards is never null once constructed, and HasGroupedRewards can read its count
        /// directly.
        /// </summary>
        public MapMilestoneObjectiveViewModel(int objectiveId, int requiredProgress, MapMilestoneObjectiveType type,
            IReadOnlyList<RewardModel> rewards, bool collected, bool readyToCollect, bool targetObjective,
            IReadOnlyList<RewardModel> groupedRewards = null)
        {
            ObjectiveId = objectiveId;
            RequiredProgress = requiredProgress;
            Type = type;
            Rewards = rewards;
            Collected = collected;
            ReadyToCollect = readyToCollect;
            TargetObjective = targetObjective;
            GroupedRewards = groupedRewards ?? Array.Empty<RewardModel>();
        }
        
        public bool HasGroupedRewards => GroupedRewards.Count > 0;

        /// <summary>
        /// Neither reward list appears in the text form.
        /// </summary>
        public override string ToString()
        {
            return
                $"{nameof(ObjectiveId)}: {ObjectiveId}, {nameof(RequiredProgress)}: {RequiredProgress}, {nameof(Type)}: {Type}, {nameof(Collected)}: {Collected}, {nameof(ReadyToCollect)}: {ReadyToCollect}, {nameof(TargetObjective)}: {TargetObjective}";
        }
    }
}
