/*
 * Authenticated request for the block list, keyed by user_id.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Chat.Dto
{
	internal class BlockListRequest : AuthenticatedRequestBase
	{
		public string user_id;
	}
}
