/*
 * Leaderboard config: current chef points, the next tier's points, and a tier-up flag.
 */
namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    internal class ChefLeaderBoardConfigDto
    {
        public int currentChefPointsAmount;
        public int nextTierPointsAmount;
        public bool isTierUpHappened;
    }
}
