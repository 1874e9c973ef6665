/*
 * Data for a milestone notification: the milestone id, shown by the view as a level state, plus
 * the achiever's user id and the collectable flag.
 */
namespace BB.Features.Teams.Notifications.Models
{
    public class TeamsNextMilestoneNotificationModel : TeamsNotificationModelBase
    {
        public readonly int MilestoneId;
        public readonly string AchieverUserId;
        
        public TeamsNextMilestoneNotificationModel(bool isCollectable, int milestoneId, string achieverUserId)
            : base(isCollectable)
        {
            MilestoneId = milestoneId;
            AchieverUserId = achieverUserId;
        }
    }
}
