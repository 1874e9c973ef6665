/*
 * Holds the display state of a milestone. The single-argument constructor describes a completed
 * milestone at full progress and leaves ObjectiveType and Effect at their defaults. The other
 * constructor sets every field except Completed, which stays false.
 */
using BB.Features.Views;

namespace BB.Features.MapMilestones.Models
{
    public class MapMilestoneViewModel
    {
        public readonly bool Completed;
        public readonly MapMilestoneState State;
        public readonly MapMilestoneObjectiveType ObjectiveType;
        public readonly AppearanceEffect Effect;
        public readonly int CurrentProgress;
        public readonly int MaxProgress;

        /// <summary>
        /// Used for completed milestones, with current progress equal to max progress.
        /// </summary>
        public MapMilestoneViewModel(int maxProgress)
        {
            Completed = true;
            State = MapMilestoneState.Completed;
            CurrentProgress = maxProgress;
            MaxProgress = maxProgress;
        }

        public MapMilestoneViewModel(MapMilestoneState state, MapMilestoneObjectiveType objectiveType,
            AppearanceEffect effect, int currentProgress, int maxProgress)
        {
            State = state;
            ObjectiveType = objectiveType;
            Effect = effect;
            CurrentProgress = currentProgress;
            MaxProgress = maxProgress;
        }
    }
}
