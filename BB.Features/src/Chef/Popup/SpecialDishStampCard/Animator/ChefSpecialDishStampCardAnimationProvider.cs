/*
 * Shared slots for the stamp card animation steps. Controllers assign async delegates while they
 * are started, and the animator reads the slots to build its flows; a slot left null has no
 * handler.
 */
using System;
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup.SpecialDishStampCard.Animator
{
    internal class ChefSpecialDishStampCardAnimationProvider : IChefSpecialDishStampCardAnimationProvider
    {
        public Func<Task> PlayCheckmarkAnimation { get; set; }
        public Func<Task> PlayProgressBarAnimation { get; set; }
        public Func<Task> PlayProgressBarCompletionAnimation { get; set; }
        public Func<Task> ShowCongratulationPopup { get; set; }
        public Func<Task> PlayMilestoneFlyingAnimation { get; set; }
        public Func<Task> ShowMilestoneRewards { get; set; }
    }
}
