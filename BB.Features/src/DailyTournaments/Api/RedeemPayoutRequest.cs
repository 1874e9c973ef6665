/*
 * Redeem request body; TournamentsApi puts the tournament id into city_ids.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.DailyTournaments.Api
{
	public class RedeemPayoutRequest : AuthenticatedRequestBase
	{
        public int city_ids;
    }
}
