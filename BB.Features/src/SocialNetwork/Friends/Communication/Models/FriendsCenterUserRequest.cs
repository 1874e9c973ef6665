/*
 * Internal request whose only content is the target user's id.
 */
namespace BB.Features.SocialNetwork.Friends.Communication.Models
{
    internal class FriendsCenterUserRequest
    {
        public string targetUserId;
    }
}
