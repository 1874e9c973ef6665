/*
 * Profile of the user who sent a gifted item, including names, ids, avatar and frame.
 */
using BB.Features.User.Avatar.Dtos;

namespace BB.Features.Communication.Gifts.Dto
{
	public class CollectionGiftSender
	{
		public string firstName;
		public string lastName;
		public string facebookId;
		public string userId;
		public UserAvatarDto avatar;
		public int frameId;
	}
}
