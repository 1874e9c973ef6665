using BB.Assets;
using Monosyne;

namespace BB.Features.Chef.Popup.Leaderboard.Rules
{
    /// <summary>
    /// The leaderboard's rules.
    /// </summary>
    internal interface ILeaderBoardRulesPopup : IContentViewWithResult<Unit>
    {
    }
}
