using BB.Assets;
using Monosyne;

namespace BB.Features.Chef.Popup.Main.CookingFlow.LeaderBoardUnlocked
{
    /// <summary>
    /// Tells that the leaderboard has been unlocked.
    /// </summary>
    internal interface ILeaderBoardUnlockedPopup : IContentViewWithResult<Unit>
    {
    }
}
