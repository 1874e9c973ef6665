/*
 * Star progress settings for a city. CompleteProgress and Milestones can still be set after
 * construction, while UnlockMilestone is readonly and fixed by the constructor.
 */
namespace BB.Features.City.Models
{
    public class StarsProgressModel
    {
        public int CompleteProgress { get; set; }
        public int[] Milestones { get; set; }
        public readonly int UnlockMilestone;

        public StarsProgressModel(
            int completeProgress, 
            int[] milestones,
            int unlockMilestone)
        {
            CompleteProgress = completeProgress;
            Milestones = milestones;
            UnlockMilestone = unlockMilestone;
        }
    }
}
