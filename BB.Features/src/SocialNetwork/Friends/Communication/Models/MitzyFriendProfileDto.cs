/*
 * Friend profile extended with a collected-credits count, held as a long.
 */
namespace BB.Features.SocialNetwork.Friends.Communication.Models
{
	public class MitzyFriendProfileDto : FriendsCenterUserProfileDto
	{
		public long creditsCollected;
	}
}
