/*
 * Wraps the milestone list together with the current progress count, and derives from the
 * milestones' states which milestone to show. The order of the list settles which one is picked
 * when several match.
 */
using System.Collections.Generic;
using System.Linq;

namespace BB.Features.Chef.Popup.SpecialDishStampCard.Models
{
    internal class ChefSpecialDishMilestonesModel
    {
        private readonly IReadOnlyList<ChefSpecialDishMilestoneModel> _milestones;
        public readonly int CurrentProgress;

        public ChefSpecialDishMilestonesModel(IReadOnlyList<ChefSpecialDishMilestoneModel> milestones,
            int currentProgress)
        {
            _milestones = milestones;
            CurrentProgress = currentProgress;
        }

        public ChefSpecialDishMilestoneModel CurrentMilestone
        {
            get
            {
                // Prefers the first Active milestone. With none, it falls back to the last
                // Completed one, and it returns null when neither exists; for example, states
                // [Completed, Completed, Locked] give the second.
                var activeMilestone = _milestones.FirstOrDefault(m => m.State == ChefSpecialDishMilestoneState.Active);
                if (activeMilestone == null)
                {
                    activeMilestone = _milestones.LastOrDefault(m => m.State == ChefSpecialDishMilestoneState.Completed);
                }
                return activeMilestone;
            }
        }

        /// <summary>
        /// Builds a new list on every read, leaving out all Completed milestones.
        /// </summary>
        public IReadOnlyList<ChefSpecialDishMilestoneModel> VisibleMilestones =>
            _milestones.Where(m => m.State != ChefSpecialDishMilestoneState.Completed).ToList();

        public ChefSpecialDishMilestoneModel LastCompletedMilestone => _milestones.LastOrDefault(m => m.State == ChefSpecialDishMilestoneState.Completed);
    }
}
