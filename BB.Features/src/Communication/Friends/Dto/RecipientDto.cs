/*
 * Rally recipient profile: avatar, frame id, Facebook and user ids, and first and last names.
 */
using BB.Features.User.Avatar.Dtos;

namespace BB.Features.Communication.Friends.Dto
{
	public class RecipientDto
	{
		public UserAvatarDto avatar;
		public int frameId;
		public string facebookId;
		public string userId;
		public string firstName;
		public string lastName;
	}
}
