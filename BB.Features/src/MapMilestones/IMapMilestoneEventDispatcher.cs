/*
 * Dispatch calls for milestone changes: unlocking with a city id, milestone completion, objective
 * completion, progress as a long amount, objective type change, and update.
 */
using BB.Features.MapMilestones.Models;

namespace BB.Features.MapMilestones
{
    public interface IMapMilestoneEventDispatcher
    {
        void UnlockMilestone(int milestoneId, int cityId);
        void CompleteMilestone(int milestoneId);
        void CompleteObjective(int objectiveId);
        void AddProgress(int milestoneId, long amount);
        void ChangeObjective(int milestoneId, MapMilestoneObjectiveType type);
        void UpdateMilestone(int milestoneId);
    }
}
