/*
 * Describes one trail tier through its size, current points, current progress and its milestones.
 * GrandRewards is the full TotalRewards list of the milestone flagged IsLast, including any PEG2
 * reward.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.PlainTrail.Common.Models
{
    class PlainTrailTierModel
    {
        public readonly int SizePoints;
        public readonly int CurrentPoints;
        public readonly float CurrentProgressValue;
        public readonly IReadOnlyList<PlainTrailMilestoneModel> Milestones;

        public PlainTrailTierModel(
            int sizePoints,
            int currentPoints,
            float currentProgressValue,
            IReadOnlyList<PlainTrailMilestoneModel> milestones
        )
        {
            SizePoints = sizePoints;
            CurrentPoints = currentPoints;
            CurrentProgressValue = currentProgressValue;
            Milestones = milestones;
            // First throws InvalidOperationException if no milestone has IsLast set; if several
            // have it, the earliest one is used.
            var lastMilestone = milestones.First(x => x.IsLast);
            GrandRewards = lastMilestone.TotalRewards;
        }

        public IReadOnlyList<RewardModel> GrandRewards { get; }
    }
}
