/*
 * Fields of one received chat message: sender avatar, frame, ids, name, text, and the fltr and tl
 * values.
 */
using BB.Features.User.Avatar.Dtos;

namespace BB.Features.Chat.Dto
{
	public class ReceivedMessageDto
	{
		public UserAvatarDto avatar;
		public int frameId;
		public string fb_user_id;
		public string userid;
		public string username;
		public string text;
		public string fltr;
		public int tl;
	}
}
