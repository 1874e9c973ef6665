/*
 * Internal data holder for progress: current and maximum values, milestones and a level number.
 */
namespace BB.Features.Pvp.Core.Communication.Dtos
{
    internal class PvpProgressDto
    {
        public int currentProgress;
        public int maxProgress;
        public PvpProgressMilestoneDto[] milestones;
        public int levelNumber;
    }
}
