/*
 * Shows a milestone's current objective, its progress between MinProgress and MaxProgress, and
 * whether a reward can be collected or the milestone is done.
 */
using BB.Features.MapMilestones.Models;

namespace BB.Features.Facelift.World.Islands.Milestones.Models
{
    public class IslandMilestoneViewModel
    {
        public MapMilestoneObjectiveType Objective { get; set; }
        public int MaxProgress { get; set; }
        public int CurrentProgress { get; set; }
        public int MinProgress { get; set; }
        public bool ReadyToCollect { get; set; }
        public bool Completed { get; set; }
    }
}
