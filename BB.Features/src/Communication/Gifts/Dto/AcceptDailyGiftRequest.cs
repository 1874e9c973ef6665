/*
 * Authenticated request accepting one daily gift type, optionally sending a gift back.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.Communication.Gifts.Dto
{
	public class AcceptDailyGiftRequest : Common.Model.AuthenticatedRequestBase
	{
		public RewardType giftType;
		public bool sendBack;

		public AcceptDailyGiftRequest()
		{
		}
	}
}
