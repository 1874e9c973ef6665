/*
 * Notification of a reached milestone, who reached it, and whether the shared goal was met.
 */
namespace BB.Features.Teams.Common.Communication.Dtos {
    public class TeamsNextMilestoneNotificationDto {
        public bool sharedGoalReached;
        public int milestoneId;
        public MilestoneAchieverDto milestoneAchiever;
    }
}
