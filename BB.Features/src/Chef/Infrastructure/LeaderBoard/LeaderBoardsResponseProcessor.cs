/*
 * When config enables it, rewrites every leaderboard in the response in place so the current
 * user's points match the session's local count. The leader list is then re-ranked around that
 * user. Correct walks all boards, and CorrectLeaderBoardData overwrites the points and then
 * rebuilds the leaders with GetCorrectedLeaders. That method keeps leaders at or above the user,
 * inserts the user, and renumbers the leaders below.
 */
using System.Collections.Generic;
using System.Linq;

using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Utils;

namespace BB.Features.Chef.Infrastructure.LeaderBoard
{
    internal class LeaderBoardsResponseProcessor : ILeaderBoardsResponseProcessor
    {
        private readonly ILeaderBoardsDynamicConfig _config;
        private readonly ChefSession _chefSession;

        public LeaderBoardsResponseProcessor(
            ILeaderBoardsDynamicConfig config,
            ChefSession chefSession)
        {
            _config = config;
            _chefSession = chefSession;
        }

        public void Correct(ChefLeaderBoardsResponse response)
        {
            if (_config.CorrectInconsistentData)
            {
                response.payload.leaderboards.Values
                    .ForEach(CorrectLeaderBoardData);
            }
        }

        private void CorrectLeaderBoardData(ChefLeaderBoardDto leaderBoard)
        {
            // Points must be set first, because GetCorrectedLeaders compares every leader against
            // currentUser.chefPoints.
            leaderBoard.currentUser.chefPoints = _chefSession.LeaderBoardConfig.CurrentChefPoints;

            // ToArray runs the lazy iterator now, so the rank changes it makes happen before the
            // new list is stored.
            leaderBoard.leaders = GetCorrectedLeaders(
                    leaderBoard.leaders,
                    leaderBoard.currentUser)
                .ToArray();
        }

        private static IEnumerable<ChefLeaderBoardUserDto> GetCorrectedLeaders(
            ChefLeaderBoardUserDto[] leaders,
            ChefLeaderBoardUserDto currentUser)
        {
            var rank = 0;

            var higherLeaders = leaders
                .Where(l => l.chefPoints >= currentUser.chefPoints && l.userId != currentUser.userId);

            foreach (var leader in higherLeaders)
            {
                rank = leader.rank;
                yield return leader;
            }

            // If the last leader still has at least the user's points, the user is not inserted
            // and the list holds only the higher leaders. For example, leaders with 900 and 700
            // points and a user with 600 points give just the two leaders.
            if (leaders.Length > 0 && leaders[leaders.Length - 1].chefPoints >= currentUser.chefPoints)
            {
                yield break;
            }

            // Example: leaders with 900 (rank 1), 700 (rank 2) and 400 points and a user with 600
            // points yield 900 as rank 1, 700 as rank 2, the user as rank 3 and 400 as rank 4.
            currentUser.rank = ++rank;
            yield return currentUser;

            var lowerLeaders = leaders
                .Where(l => l.chefPoints < currentUser.chefPoints && l.userId != currentUser.userId);

            foreach (var leader in lowerLeaders)
            {
                leader.rank = ++rank;
                yield return leader;
            }
        }
    }
}
