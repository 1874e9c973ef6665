/*
 * Authenticated request that blocks the user named by user_id.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Chat.Dto
{
	internal class BlockUserRequest : AuthenticatedRequestBase
	{
		public string user_id;
	}
}
