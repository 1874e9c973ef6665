/*
 * Notification listing the milestone ids the user has reached.
 */
namespace BB.Features.Teams.Common.Communication.Dtos {
    public class TeamsSharedGoalNotificationDto {
        public int[] userReachedMilestoneIds;
    }
}
