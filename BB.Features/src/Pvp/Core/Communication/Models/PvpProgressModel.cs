/*
 * Event progress: current and total progress, milestones and round number. CompleteMilestone moves
 * current progress to a completed milestone's value and marks that milestone done.
 */
using System.Linq;

namespace BB.Features.Pvp.Core.Communication.Models
{
    internal class PvpProgressModel
    {
        public readonly int TotalProgress;
        public readonly PvpProgressMilestoneModel[] Milestones;
        public readonly int RoundNumber;

        public PvpProgressModel(int currentProgress, int totalProgress, PvpProgressMilestoneModel[] milestones, int roundNumber)
        {
            CurrentProgress = currentProgress;
            TotalProgress = totalProgress;
            Milestones = milestones;
            RoundNumber = roundNumber;
        }

        public int CurrentProgress { get; set; }
        /// <summary>
        /// True from round 2 on; round 1 or lower gives false.
        /// </summary>
        public bool ShouldShowRoundBadge => RoundNumber > 1;
        /// <summary>
        /// Picks the highest MilestoneProgress, not the last array entry.
        /// </summary>
        public PvpProgressMilestoneModel LastMilestone => Milestones.MaxBy(milestone => milestone.MilestoneProgress);

        public void CompleteMilestone(int milestoneId)
        {
            var milestone = Milestones.FirstOrDefault(m => m.Id == milestoneId);
            if (milestone != null)
            {
                // Progress is set to the milestone's own value, e.g. completing a milestone at 40
                // sets CurrentProgress to 40 even if it was 35. An unknown id changes nothing.
                CurrentProgress = milestone.MilestoneProgress;
                milestone.Complete();
            }
        }
    }
}
