/*
 * Leaderboard unavailable tooltip, a content view that raises Hidden.
 */
using System;
using BB.Assets;
using BB.UI.Controls;

namespace BB.Features.Chef.Popup.Leaderboard.UnavailableTooltip
{
    internal interface ILeaderBoardUnavailableTooltip : ITooltip, IContentView
    {
        event Action Hidden;
    }
}
