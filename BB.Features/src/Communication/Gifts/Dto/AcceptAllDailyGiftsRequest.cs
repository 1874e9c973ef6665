/*
 * Authenticated request for accepting all daily gifts; sendBack holds a comma-separated list of
 * reward type numbers.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.Communication.Gifts.Dto
{
	public class AcceptAllDailyGiftsRequest : Common.Model.AuthenticatedRequestBase
	{
		public string sendBack;

		public AcceptAllDailyGiftsRequest()
		{
		}
	}
}
