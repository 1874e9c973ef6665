/*
 * Controls the set page of a friend's album for this album. All services arrive through the
 * constructor and are passed unchanged to the shared friend set page base, which does the page's
 * work. The only behaviour added here runs after the base has applied a set's data to the view:
 * the view's friend-specific title is then set from the same view model. The two view type
 * parameters bind the page to the friend view, which offers the title method, and to the common
 * set page view.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.Albums.Common;
using BB.Features.Albums.Common.Analytics;
using BB.Features.Albums.Common.Layout;
using BB.Features.Albums.Common.Layout.Set;
using BB.Features.Albums.Common.Layout.Set.Controllers;
using BB.Features.Albums.Common.Layout.Text;
using BB.Features.Albums.Common.Models;
using BB.Features.Albums.Common.Stickers;
using BB.Features.GiftCenter;
using BB.Features.GiftCenter.InboxTimers;
using Ioc;
using Monosyne.Scene.V3;
using BB.Features.Albums.BlitzysTale.Layout.Set.Views;
using BB.Features.Views;
using BB.Assets;

namespace BB.Features.Albums.BlitzysTale.Layout.Set.Controllers
{
    internal class BlitzysTaleFriendSetPageController :
        FriendAlbumSetPageControllerBase<IBlitzysTaleFriendSetPageView, IBlitzysTaleSetPageView>
    {
        public BlitzysTaleFriendSetPageController(
            ISetViewModelFactory setViewModelFactory,
            IStickerViewModelsFactory stickerViewModelsFactory,
            IStickersTableFormatter stickersTableFormatter,
            IAlbumResourcesPathResolver albumResourcesPathResolver,
            IAlbumNavigationStateHolder albumNavigationStateHolder,
            IOverlayFactory overlayFactory,
            ICreateControllerCommand createControllerCommand,
            IOpenGiftCenterCommand openGiftCenterCommand,
            IAlbumTextProvider albumTextProvider,
            IAlbumFacade albumFacade,
            AlbumSession albumSession,
            IFriendAlbumAnalytics albumAnalytics,
            IInboxTimersFacade inboxTimersFacade,
            IUiFactory uiFactory,
            ICreateSetControllerCommand createSetControllerCommand,
            IStickerSetSynchonizer stickerSetSynchonizer,
            FriendAlbumSetPageParameters parameters
        ) :
            base(
                setViewModelFactory, stickerViewModelsFactory, stickersTableFormatter,
                albumResourcesPathResolver, albumNavigationStateHolder,
                overlayFactory, createControllerCommand, openGiftCenterCommand,
                albumTextProvider, albumFacade, albumSession, albumAnalytics, inboxTimersFacade, uiFactory,
                createSetControllerCommand,
                stickerSetSynchonizer, parameters
            )
        {
        }

        protected override void SetAlbumSetData(SetViewModel viewModel, AppearanceEffect effect)
        {
            // The base update runs first, so the title is written after the shared set data from
            // the same view model.
            base.SetAlbumSetData(viewModel, effect);

            // View is the friend view here. It picks the friend subtitle state from the set's
            // completion state and writes the set name.
            View.SetAlbumSetTitle(viewModel);
        }
    }
}
