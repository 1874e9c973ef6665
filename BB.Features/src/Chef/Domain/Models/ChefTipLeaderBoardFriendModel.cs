/*
 * Leaderboard tip that names a friend.
 */
using BB.Features.Chef.Popup.Main;

namespace BB.Features.Chef.Domain.Models
{
    internal class ChefTipLeaderBoardFriendModel : ChefTipBaseModel
    {
        /// <summary>
        /// Every friend tip, including the closest-friend subclass, shows for this fixed 5000 ms;
        /// no constructor lets callers change it.
        /// </summary>
        private const int ShowDurationMilliseconds = 5000;
        public readonly string FriendName;

        public ChefTipLeaderBoardFriendModel(ChefMainPageTipType type, string friendName)
            : base(type, ShowDurationMilliseconds)
        {
            FriendName = friendName;
        }
    }
}
