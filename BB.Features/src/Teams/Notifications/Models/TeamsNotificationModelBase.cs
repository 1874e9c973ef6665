/*
 * Base for claimable team notifications: the collectable flag decides whether the controller
 * fetches milestones to claim, and the showing parameters can hide the claim button.
 */
namespace BB.Features.Teams.Notifications.Models
{
    public abstract class TeamsNotificationModelBase
    {
        public readonly bool IsCollectable;

        public TeamsNotificationShowingParametersModel NotificationShowingParameters { get; set; }

        protected TeamsNotificationModelBase(bool isCollectable)
        {
            IsCollectable = isCollectable;
        }
    }
    
    public class TeamsNotificationShowingParametersModel
    {
        public bool DisableClaimButton { get; set; }
    }
}
