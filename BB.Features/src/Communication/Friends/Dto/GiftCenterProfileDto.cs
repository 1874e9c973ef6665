/*
 * Gift center friend profile: the user id, profile details and relation entries.
 */
using BB.Features.SocialNetwork.Friends.Communication.Models;

namespace BB.Features.Communication.Friends.Dto
{
	public class GiftCenterProfileDto
	{
		public string userId;
		public FriendsCenterUserProfileDto profile;
		public FriendsCenterRelationDto[] relations;
	}
}
