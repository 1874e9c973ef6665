/*
 * Friends tab content view that raises InviteButtonClicked.
 */
using System;
using BB.Assets;

namespace BB.Features.Chef.Popup.Leaderboard.Tabs
{
    internal interface IChefLeaderBoardFriendsTabView : IContentView
    {
        event Action InviteButtonClicked;
    }
}
