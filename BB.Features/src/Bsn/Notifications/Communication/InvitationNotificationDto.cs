/*
 * Payload shape for friend invitation messages, holding the sender data that
 * BsnNotificationsCommunicationService copies into notification models.
 */
using BB.Features.User.Avatar.Dtos;

namespace BB.Features.Bsn.Notifications.Communication
{
    public class InvitationNotificationDto
    {
        public InvitationSenderDto sender;
    }

    public class InvitationSenderDto
    {
        public string name;
        public string userId;
        public int accessLevel;
        public UserAvatarDto avatar;
        public int frameId;
    }
}
