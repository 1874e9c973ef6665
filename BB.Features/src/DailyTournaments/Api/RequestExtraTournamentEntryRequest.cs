/*
 * Extra entry request with nothing beyond AuthenticatedRequestBase, whose session id
 * TournamentsApi sets.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.DailyTournaments.Api
{
	public class RequestExtraTournamentEntryRequest : AuthenticatedRequestBase
	{
    }
}
