/*
 * Internal update payload that lists completed milestones alongside the new progress value.
 */
namespace BB.Features.Pvp.Core.Communication.Dtos
{
    internal class PvpProgressUpdateDto
    {
        public PvpCompletedMilestoneDto[] completedMilestones;
        public int newValue;
    }
}
