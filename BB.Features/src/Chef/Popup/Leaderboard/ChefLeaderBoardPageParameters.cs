/*
 * Immutable parameter object that carries the leaderboards model to the page controller, which
 * passes it on to the tabs controller.
 */
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Popup.Common;

namespace BB.Features.Chef.Popup.Leaderboard
{
    internal class ChefLeaderBoardPageParameters : ChefPageParametersBase
    {
        public readonly ChefLeaderBoardsModel LeaderBoardsModel;
        public ChefLeaderBoardPageParameters(ChefLeaderBoardsModel leaderBoardsModel)
        {
            LeaderBoardsModel = leaderBoardsModel;
        }
    }
}
