/*
 * Global ranking as the factory builds it; Users is never null there but may be empty.
 */
using BB.Utils;

namespace BB.Features.DailyTournaments.Models
{
	public class TournamentRankingGlobalModel
	{
		public int Count;
		public int FriendsCount;
		public TournamentUserModel[] Users;
    }
}
