/*
 * Animation event for a milestone, carrying its id and the view model built for it.
 */
using BB.Features.Facelift.World.Islands.Milestones.Models;

namespace BB.Features.Facelift.World.Islands.Animations {
    public class MilestoneAnimationEvent : AnimationEvent {
        public int MilestoneId { get; set; }
        public IslandMilestoneViewModel ViewModel { get; set; }
    }
}
