/*
 * Authenticated request reporting a user, with room, game and player-count context.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Chat.Dto
{
	internal class ReportUserRequest : AuthenticatedRequestBase
	{
		public string user_id;
		public int room_id;
		public string room_name;
		public string game_id;
		public int players;
	}
}
