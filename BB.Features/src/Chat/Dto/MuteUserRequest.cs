/*
 * Authenticated request that sets is_muted for a user in one room.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Chat.Dto
{
	internal class MuteUserRequest : AuthenticatedRequestBase
	{
		public string user_id;
		public int room_id;
		public string room_name;
		public int is_muted;
	}
}
