/*
 * Invitation states between two users; None comes first, so it is the default value.
 */
namespace BB.Features.SocialNetwork.Friends.Models
{
    public enum FriendsCenterInvitationStatus
    {
        None,
        Sent,
        Pending,
        Available
    }
}
