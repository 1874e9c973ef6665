/*
 * Processor in which every command is a no-op. None of the base class events is ever raised, so
 * subscribers can attach safely but receive no milestone updates through it.
 */
using BB.Features.MapMilestones.Models;

namespace BB.Features.MapMilestones
{
    public class NullMapMilestoneDataUpdateProcessor : MapMilestoneDataUpdateProcessorBase
    {
        #region Reward

        public override void UnlockMilestone(int milestoneId, int cityId)
        {
        }

        public override void CompleteMilestone(int milestoneId)
        {
        }

        public override void CompleteObjective(int objectiveId)
        {
        }
        
        public override void AddProgress(int milestoneId, long amount)
        {
        }

        public override void ChangeObjective(int milestoneId, MapMilestoneObjectiveType type)
        {
        }

        public override void UpdateMilestone(int milestoneId)
        {
        }

        #endregion
    }
}
