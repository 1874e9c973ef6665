using System.Collections.Generic;

namespace BB.Features.Chef.Domain.Models
{
    /// <summary>
    /// Leaderboard for the user's chef class.
    /// </summary>
    internal class ClassChefLeaderBoardModel : ChefLeaderBoardModel
    {
        public ClassChefLeaderBoardModel(IReadOnlyList<ChefLeaderBoardUserModel> leaders, CurrentChefLeaderBoardUserModel currentUser)
            : base(leaders, currentUser)
        {
        }

        public override ChefLeaderBoardType Type => ChefLeaderBoardType.ChefClass;
    }
}
