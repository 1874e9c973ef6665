
/*
 * Leaderboard impression with an integer leaderboard type and a rank.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefLeaderBoardImpressionRequestDto
    {
        public int leaderboardType;
        public int rank;
    }
}
