/*
 * Shared goal notification that carries only the collectable flag from the base.
 */
namespace BB.Features.Teams.Notifications.Models
{
    public class TeamsSharedGoalNotificationModel : TeamsNotificationModelBase
    {
        public TeamsSharedGoalNotificationModel(bool isCollectable) : base(isCollectable)
        {
        }
    }
}
