/*
 * Carries the pending invites count; unlike the other models it has no collectable flag.
 */
namespace BB.Features.Teams.Notifications.Models
{
    public class TeamsInvitesNotificationModel
    {
        public readonly int InvitesCount;
        public TeamsInvitesNotificationModel(int invitesCount)
        {
            InvitesCount = invitesCount;
        }
    }
}
