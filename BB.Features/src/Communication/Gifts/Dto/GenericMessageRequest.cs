/*
 * Authenticated request that refers to a single inbox message by its id.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Communication.Gifts.Dto
{
	public class GenericMessageRequest : AuthenticatedRequestBase
	{
		public string message_id;
	}
}
