/*
 * A chef leaderboard across all players; the constructor forwards leaders and current user to
 * ChefLeaderBoardModel unchanged.
 */
using System.Collections.Generic;

namespace BB.Features.Chef.Domain.Models
{
    /// <summary>
    /// Leaderboard across all players.
    /// </summary>
    internal class GlobalChefLeaderBoardModel : ChefLeaderBoardModel
    {
        public GlobalChefLeaderBoardModel(IReadOnlyList<ChefLeaderBoardUserModel> leaders, CurrentChefLeaderBoardUserModel currentUser)
            : base(leaders, currentUser)
        {
        }

        /// <summary>
        /// Always Global, fixed by the subclass instead of given by callers.
        /// </summary>
        public override ChefLeaderBoardType Type => ChefLeaderBoardType.Global;
    }
}
