/*
 * Set page controller for a user's BlitzysTale album. All dependencies and the page parameters go
 * unchanged to UserAlbumSetPageControllerBase, which is typed here with the BlitzysTale user set
 * page view and set page view interfaces. The only added behavior is putting the set title on the
 * view each time set data is applied.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.Albums.BlitzysTale.Layout.Set.Views;
using BB.Features.Albums.Common;
using BB.Features.Albums.Common.Analytics;
using BB.Features.Albums.Common.Layout;
using BB.Features.Albums.Common.Layout.Set;
using BB.Features.Albums.Common.Layout.Set.Controllers;
using BB.Features.Albums.Common.Layout.Text;
using BB.Features.Albums.Common.Models;
using BB.Features.Views;
using BB.Features.GiftCenter;
using BB.Features.ShareWithFriends;
using BB.Features.Albums.Common.Stickers;
using BB.Assets;

namespace BB.Features.Albums.BlitzysTale.Layout.Set.Controllers
{
    class BlitzysTaleUserSetPageController
        : UserAlbumSetPageControllerBase<IBlitzysTaleUserSetPageView, IBlitzysTaleSetPageView>
    {
        /// <summary>
        /// Takes the same dependencies as the base constructor, in the same order, and forwards
        /// them without change.
        /// </summary>
        public BlitzysTaleUserSetPageController(
            ISetViewModelFactory setViewModelFactory,
            IStickerViewModelsFactory stickerViewModelsFactory,
            IStickersTableFormatter stickersTableFormatter,
            IAlbumResourcesPathResolver albumResourcesPathResolver,
            IAlbumNavigationStateHolder albumNavigationStateHolder,
            IOverlayFactory overlayFactory,
            ICreateControllerCommand createControllerCommand,
            IOpenGiftCenterCommand openGiftCenterCommand,
            IOpenShareWithFriendsPopupCommand openShareWithFriendsPopupCommand,
            IAlbumTextProvider albumTextProvider,
            IAlbumFacade albumFacade,
            AlbumSession albumSession,
            IUserAlbumAnalytics albumAnalytics,
            IUiFactory uiFactory,
            ICreateSetControllerCommand createSetControllerCommand,
            IStickerSetSynchonizer stickerSetSynchonizer,
            AlbumSetPageParameters parameters)
            : base
            (
                setViewModelFactory,
                stickerViewModelsFactory,
                stickersTableFormatter,
                albumResourcesPathResolver,
                albumNavigationStateHolder,
                overlayFactory,
                createControllerCommand,
                openGiftCenterCommand,
                openShareWithFriendsPopupCommand,
                albumTextProvider,
                albumFacade,
                albumSession,
                albumAnalytics,
                uiFactory,
                createSetControllerCommand,
                stickerSetSynchonizer,
                parameters
            )
        {
        }

        /// <summary>
        /// The base call runs first, so the title is set after the base has applied the rest of the
        /// set data with the given appearance effect.
        /// </summary>
        protected override void SetAlbumSetData(SetViewModel viewModel, AppearanceEffect effect)
        {
            base.SetAlbumSetData(viewModel, effect);
            View.SetAlbumSetTitle(viewModel);
        }
    }
}
