/*
 * Leaderboard friend tip that also carries the friend's chef points; its show time is the fixed
 * five seconds inherited from ChefTipLeaderBoardFriendModel.
 */
using BB.Features.Chef.Popup.Main;

namespace BB.Features.Chef.Domain.Models
{
    internal class ChefTipLeaderBoardClosestFriendModel : ChefTipLeaderBoardFriendModel
    {
        public readonly int ChefPoints;

        public ChefTipLeaderBoardClosestFriendModel(ChefMainPageTipType type, string friendName, int chefPoints)
            : base(type, friendName)
        {
            ChefPoints = chefPoints;
        }
    }
}
