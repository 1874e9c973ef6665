/*
 * Login prompt view; BlockEvents returns a disposable handle.
 */
using System;
using BB.Assets;

namespace BB.Features.Chef.Popup.Leaderboard.Tabs
{
    internal interface IChefLeaderBoardLoginView : IContentView
    {
        event Action LoginButtonClicked;
        IDisposable BlockEvents();
    }
}
