/*
 * Decides whether a leaderboards response is accepted by comparing the server's points for the
 * current user with the session's local count. When validation is on and the local count has
 * reached the threshold, any mismatch rejects the response. Below the threshold, or with
 * validation off, every response passes.
 */
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Communication.Dto;

namespace BB.Features.Chef.Infrastructure.LeaderBoard
{
    internal class LeaderBoardsResponseValidator : ILeaderBoardsResponseValidator
    {
        private readonly ILeaderBoardsDynamicConfig _config;
        private readonly ChefSession _chefSession;

        public LeaderBoardsResponseValidator(
            ILeaderBoardsDynamicConfig config,
            ChefSession chefSession)
        {
            _config = config;
            _chefSession = chefSession;
        }

        public bool Validate(ChefLeaderBoardsResponse response)
        {
            if (_config.ValidateChefPoints == false)
            {
                return true;
            }

            var currentChefPoints = _chefSession.LeaderBoardConfig.CurrentChefPoints;
            var threshold = response.payload.threshold;
            var serverCurrentChefPoints = response.payload.leaderboards[response.payload.current].currentUser.chefPoints;

            // Example: with threshold 500, a local 520 against a server 510 fails; a local 480
            // passes whatever the server reports.
            if (currentChefPoints >= threshold && currentChefPoints != serverCurrentChefPoints)
            {
                return false;
            }

            return true;
        }
    }
}
