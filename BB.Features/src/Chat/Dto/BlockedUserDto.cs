/*
 * One blocked user entry: avatar, frame id, user id and name.
 */
using BB.Features.User.Avatar.Dtos;

namespace BB.Features.Chat.Dto
{
	public class BlockedUserDto
	{
		public UserAvatarDto avatar;
		public int frameId;
		public string userId;
		public string userName;
	}
}
