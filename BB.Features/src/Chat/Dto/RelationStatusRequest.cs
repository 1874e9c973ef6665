/*
 * Authenticated request for the relation status with player_id.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Chat.Dto
{
	internal class RelationStatusRequest : AuthenticatedRequestBase
	{
		public string player_id;
	}
}
