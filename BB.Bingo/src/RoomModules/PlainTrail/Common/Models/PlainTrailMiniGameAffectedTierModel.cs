/*
 * Records how one tier ends up after a mini-game: the tier model it concerns, the milestones
 * completed in it, the points and progress value it finishes on, and whether the tier is
 * completed. Its values are set only through the constructor.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.PlainTrail.Common.Models
{
    class PlainTrailMiniGameAffectedTierModel
    {
        public readonly PlainTrailTierModel TierModel;
        public readonly IReadOnlyList<PlainTrailMilestoneModel> CompletedMilestones;
        public readonly int FinalPoints;
        public readonly float FinalProgressValue;
        public readonly bool IsCompleted;

        public PlainTrailMiniGameAffectedTierModel(
            PlainTrailTierModel tierModel,
            IReadOnlyList<PlainTrailMilestoneModel> completedMilestones,
            int finalPoints,
            float finalProgressValue,
            bool isCompleted
        )
        {
            TierModel = tierModel;
            CompletedMilestones = completedMilestones;
            FinalPoints = finalPoints;
            IsCompleted = isCompleted;
            FinalProgressValue = finalProgressValue;
        }
    }
}
