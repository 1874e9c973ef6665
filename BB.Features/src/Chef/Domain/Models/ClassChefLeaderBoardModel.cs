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

        /// <summary>
        /// Whether the player has opened the tab of the class newly entered.
        /// </summary>
        public bool IsNewClassEnteredUserViewed { get; set; }
    }
}
