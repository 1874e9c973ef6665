/*
 * Body of the rankings call; TournamentsApi sets filter to "friends" or "global" and z to a random
 * number from 0 to 9998.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.DailyTournaments.Api
{
    public class RankingsRequest : AuthenticatedRequestBase
    {
        public int city_id;
        public int start;
        public int limit;
        public int z;
        public string filter;
    }
}
