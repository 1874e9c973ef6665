/*
 * A friends-only chef leaderboard whose leaders and current user go unchanged to
 * ChefLeaderBoardModel, adding no state.
 */
using System.Collections.Generic;

namespace BB.Features.Chef.Domain.Models
{
    /// <summary>
    /// Leaderboard restricted to friends.
    /// </summary>
    internal class FriendsChefLeaderBoardModel : ChefLeaderBoardModel
    {
        public FriendsChefLeaderBoardModel(IReadOnlyList<ChefLeaderBoardUserModel> leaders, CurrentChefLeaderBoardUserModel currentUser)
            : base(leaders, currentUser)
        {
        }

        /// <summary>
        /// Fixed per subclass rather than passed to the constructor.
        /// </summary>
        public override ChefLeaderBoardType Type => ChefLeaderBoardType.Friends;
    }
}
