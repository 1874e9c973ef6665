/*
 * Round updates request with no fields beyond the session id in AuthenticatedRequestBase.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.DailyTournaments.Api
{
	public class RoundUpdatesRequest : AuthenticatedRequestBase
	{
    }
}
