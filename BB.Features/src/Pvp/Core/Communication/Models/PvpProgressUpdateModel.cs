/*
 * Progress change from a duel: the milestones it completed and the new progress value, which
 * PvpEventModel.ProcessResults stores on the current duel.
 */
namespace BB.Features.Pvp.Core.Communication.Models
{
    internal class PvpProgressUpdateModel
    {
        public readonly PvpCompletedMilestoneModel[] CompletedMilestones;
        public readonly int NewValue;

        public PvpProgressUpdateModel(PvpCompletedMilestoneModel[] completedMilestones, int newValue)
        {
            CompletedMilestones = completedMilestones;
            NewValue = newValue;
        }
    }
}
