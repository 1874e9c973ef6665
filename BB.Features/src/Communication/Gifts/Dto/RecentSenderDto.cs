/*
 * One recent gift sender, given by user name and avatar.
 */
using BB.Features.User.Avatar.Dtos;

namespace BB.Features.Communication.Gifts.Dto
{
	public class RecentSenderDto
	{
		public string userName;
		public UserAvatarDto avatar;
	}
}
