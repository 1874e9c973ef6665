/*
 * Shows one leaderboard user from a view model; Hidden is settable.
 */
using BB.Features.Chef.Popup.Common.LeaderBoard;

namespace BB.Features.Chef.Popup.Main.BannersPanel.LeaderBoard
{
    internal interface ILeaderBoardUserComponent
    {
        bool Hidden { get; set; }
        void SetData(LeaderBoardUserViewModel model);
    }
}
