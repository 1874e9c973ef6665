/*
 * Response extending FriendsCenterErrorResponse with a rally friends array and an integer reward.
 */
namespace BB.Features.SocialNetwork.Friends.Communication.Models
{
    public class RallyFriendsResponse : FriendsCenterErrorResponse
    {
		public FriendsCenterFriendDto[] friendsForRally;
		public int reward;
	}
}
