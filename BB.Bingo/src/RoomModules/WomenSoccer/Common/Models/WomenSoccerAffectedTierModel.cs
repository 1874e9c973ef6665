/*
 * Immutable snapshot of one tier after a kick: its goal, milestones, targets, points before and
 * after the kick, and whether it finished. WonPoints is the only value computed here rather than
 * passed in.
 */
using System.Collections.Generic;
// ReSharper disable UnassignedField.Global

namespace BB.Bingo.RoomModules.WomenSoccer.Common.Models
{
    internal class WomenSoccerAffectedTierModel
    {
        public readonly int TierNumber;
        public readonly int GoalPoints;
        public readonly bool IsLast;
        public readonly IReadOnlyList<WomenSoccerMilestoneModel> Milestones;
        public readonly IReadOnlyList<WomenSoccerTargetModel> Targets;
        public readonly int PreviousPoints;
        public readonly int CurrentPoints;
        public readonly int WonPoints;
        public readonly bool IsTierFinished;
        /// <summary>
        /// A separate list from Milestones, supplied by the caller; nothing here checks that it is
        /// a subset of Milestones.
        /// </summary>
        public readonly IReadOnlyList<WomenSoccerMilestoneModel> CompletedMilestones;

        public WomenSoccerAffectedTierModel(
            int tierNumber,
            int goalPoints,
            bool isLast,
            IReadOnlyList<WomenSoccerMilestoneModel> milestones,
            IReadOnlyList<WomenSoccerTargetModel> targets,
            int previousPoints,
            int currentPoints,
            bool isTierFinished,
            IReadOnlyList<WomenSoccerMilestoneModel> completedMilestones)
        {
            TierNumber = tierNumber;
            GoalPoints = goalPoints;
            IsLast = isLast;
            Milestones = milestones;
            Targets = targets;
            PreviousPoints = previousPoints;
            CurrentPoints = currentPoints;
            // Points gained on this kick; for example, previous 120 and current 150 give 30. The
            // inputs are not checked, so a current value below the previous one yields a negative
            // result.
            WonPoints = currentPoints - previousPoints;
            IsTierFinished = isTierFinished;
            CompletedMilestones = completedMilestones;
        }
    }
}
