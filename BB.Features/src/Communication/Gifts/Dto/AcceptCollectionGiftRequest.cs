/*
 * Authenticated request naming an action type and the message ids it applies to.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.Communication.Gifts.Dto
{
	public class AcceptCollectionGiftRequest : Common.Model.AuthenticatedRequestBase
	{
		public string type;
		public string[] messageIds;

		public AcceptCollectionGiftRequest()
		{
		}
	}
}
