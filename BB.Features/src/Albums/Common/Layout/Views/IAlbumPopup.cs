/*
 * Album popup that hosts pages, completes with Unit and can be cancelled. It sets a page, or swaps
 * pages awaitably in a direction, and unlike the navigation component its SetPage returns nothing.
 * It also plays open and close animations, mutes and unmutes music, and switches back-button
 * behaviour on or off.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Albums.Common.Layout.Infra;
using Monosyne;

namespace BB.Features.Albums.Common.Layout.Views
{
    internal interface IAlbumPopup : IContentViewWithResult<Unit>, ICancallable
    {
        void ChangeBackButtonBehaviour(bool backNavigationEnabled);

        void SetPage(IAlbumPageView view);

        Task SwapPagesAsync(IAlbumPageView newView, NavigationDirection direction);

        Task PlayOpenAnimationAsync();

        Task PlayCloseAnimationAsync();

        void UnmuteMusic();

        void MuteMusic();
    }
}
