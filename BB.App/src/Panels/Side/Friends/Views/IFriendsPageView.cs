/*
 * Paginated friends table that reports user clicks by index and next or previous requests, while
 * the caller moves, resets pages and shows an overlay.
 */
using System;
using BB.Assets;
using BB.Features.Infra;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;

namespace BB.App.Panels.Side.Friends.Views
{
    public interface IFriendsPageView : IPaginalView, ITableView
    {
        event Action<Index> UserClicked;

        event Action NextClicked;

        event Action PreviousClicked;

        IDisposable ShowOverlay();

        void ShowNextPage();

        void ShowPreviousPage();

        void ResetPages();
    }
}
