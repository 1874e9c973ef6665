/*
 * Leaderboard entry for the current user; it adds the previous chef rank to the base user fields
 * so the current rank can be compared with it.
 */
using BB.Features.User.Avatar.Models;

namespace BB.Features.Chef.Domain.Models
{
    internal class CurrentChefLeaderBoardUserModel : ChefLeaderBoardUserModel
    {
        public readonly int PreviousChefRank;

        public CurrentChefLeaderBoardUserModel(string id, string name, int rank, int chefPoints, UserAvatarModel avatar, int frameId, int previousChefRank) 
            : base (id, name, rank, chefPoints, avatar, frameId)
        {
            PreviousChefRank = previousChefRank;
        }
    }
}
