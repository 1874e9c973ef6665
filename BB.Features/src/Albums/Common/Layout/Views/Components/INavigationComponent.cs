/*
 * Album page navigation that offers awaitable open and close animations and an awaitable page swap
 * in a NavigationDirection.
 */
using System;
using System.Threading.Tasks;
using BB.Features.Albums.Common.Layout.Infra;

namespace BB.Features.Albums.Common.Layout.Views.Components
{
    internal interface INavigationComponent
    {
        Task PlayOpenAnimationAsync();

        Task PlayCloseAnimationAsync();

        /// <summary>
        /// Returns an IDisposable that the caller holds for the page it set.
        /// </summary>
        IDisposable SetPage(IAlbumPageView view);

        Task SwapPagesAsync(IAlbumPageView newView, NavigationDirection direction);
    }
}
