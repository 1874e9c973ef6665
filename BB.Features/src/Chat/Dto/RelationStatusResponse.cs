/*
 * Relation status answer: friendship flag and the player's privacy access level.
 */
using BB.Features.User.Models;

namespace BB.Features.Chat.Dto
{
	public class RelationStatusResponse
	{
		public bool is_friend;
		public Privacy access_level;
	}
}
