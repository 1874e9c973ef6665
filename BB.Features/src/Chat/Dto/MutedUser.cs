/*
 * Data for one muted user: avatar, frame id, identifiers, and first and last name.
 */
using BB.Features.User.Avatar.Dtos;

namespace BB.Features.Chat.Dto
{
	internal class MutedUser
	{
		public UserAvatarDto avatar;
		public int frameId;
		public string facebook_user_id;
		public string chat_muted_user_id;
		public string first_name;
		public string last_name;
	}
}
