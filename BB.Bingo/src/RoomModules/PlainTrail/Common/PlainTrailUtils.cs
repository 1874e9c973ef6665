/*
 * Stateless helpers for the plain trail mini game: one tests how much of the finish is on screen,
 * the other picks the milestones to lay out around a progress range.
 */
namespace BB.Bingo.RoomModules.PlainTrail.Common
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BB.Bingo.RoomModules.PlainTrail.Common.Models;

    internal static class PlainTrailUtils
    {
        public static bool IsFinishVisible(
            float rightScreenPosition,
            float leftFinishPosition,
            float rightFinishPosition,
            int finishVisibilityPercentage
        )
        {
            var finishWidth = rightFinishPosition - leftFinishPosition;
            // Share of the finish width that lies left of the screen's right edge, in percent: a
            // finish from 100 to 300 with the edge at 250 gives 150 * 100 / 200 = 75.
            var visiblePart = (rightScreenPosition - leftFinishPosition) * 100 / finishWidth;
            return visiblePart >= finishVisibilityPercentage;
        }

        public static IReadOnlyList<PlainTrailMilestoneModel> GetMilestonesToShowInMiniGame(
            IReadOnlyList<PlainTrailMilestoneModel> milestones,
            float startProgress,
            float finalProgress,
            int maxMilestonesOnScreen
        )
        {
            if (!milestones.Any())
            {
                return Array.Empty<PlainTrailMilestoneModel>();
            }

            var availableMilestones = milestones.Where(m => !m.IsLast).ToList();
            if (maxMilestonesOnScreen == 0 || availableMilestones.Count == 0)
            {
                return availableMilestones;
            }

            // Start is the last milestone already reached at startProgress, and final is the first
            // one not yet reached at finalProgress; when none match, they fall back to the first
            // and last milestone respectively.
            var startMilestone = availableMilestones.LastOrDefault(x => x.ProgressValue <= startProgress)
                                 ?? availableMilestones.First();
            var finalMilestone = availableMilestones.FirstOrDefault(x => x.ProgressValue > finalProgress)
                                 ?? availableMilestones.Last();
            var startIndex = availableMilestones.IndexOf(startMilestone);
            var finalIndex = availableMilestones.IndexOf(finalMilestone);
            // Adds up to maxMilestonesOnScreen - 1 neighbours on each side, clamped to the list:
            // values 10,20,30,40,50 with start 25, final 35 and limit 2 give indices 1 and 3,
            // widened to 0 through 4.
            var preStartIndex = Math.Max(startIndex - maxMilestonesOnScreen + 1, 0);
            var postFinalIndex = Math.Min(finalIndex + maxMilestonesOnScreen - 1, availableMilestones.Count - 1);
            var count = postFinalIndex - preStartIndex + 1;

            return availableMilestones.GetRange(preStartIndex, count);
        }
    }
}
