/*
 * Controls the page that shows one set from a friend's holiday album. The shared friend-page base
 * receives every dependency except the avatar factory. This subclass adds the set name and the
 * friend's name and avatar to the view. It keeps the page parameters itself because it reads the
 * friend's user model from them during initialization.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.Albums.Common.Layout;
using BB.Features.Albums.Common.Layout.Set;
using BB.Features.Albums.Common.Layout.Set.Controllers;
using BB.Features.Albums.Common.Layout.Text;
using BB.Features.Albums.Common.Models;
using BB.Features.Albums.Common.Stickers;
using BB.Features.Albums.Holiday.Layout.Set.Views;
using BB.Features.GiftCenter;
using BB.Assets;
using BB.Features.Albums.Common.Analytics;
using BB.Features.Albums.Common;
using BB.Features.GiftCenter.InboxTimers;
using BB.Features.User.Avatar;
using BB.Features.Views;

namespace BB.Features.Albums.Holiday.Layout.Set.Controllers
{
    internal class HolidayAlbumFriendSetPageController :
        FriendAlbumSetPageControllerBase<IHolidayAlbumFriendSetPageView, IHolidayAlbumSetPageView>
    {
        /// <summary>
        /// Used only here, to turn the friend's avatar and frame id into a view model; it is not
        /// passed to the base.
        /// </summary>
        private readonly IUserAvatarViewModelFactory _userAvatarViewModelFactory;
        /// <summary>
        /// The same object is also handed to the base; it is kept here to reach the friend's user
        /// model.
        /// </summary>
        private readonly FriendAlbumSetPageParameters _parameters;

        public HolidayAlbumFriendSetPageController(ISetViewModelFactory setViewModelFactory,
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
                                                   IUserAvatarViewModelFactory userAvatarViewModelFactory,
                                                   IInboxTimersFacade inboxTimersFacade,
                                                   IUiFactory uiFactory,
                                                   ICreateSetControllerCommand createSetControllerCommand,
                                                   IStickerSetSynchonizer stickerSetSynchonizer,
                                                   FriendAlbumSetPageParameters parameters)

            : base(setViewModelFactory,
                   stickerViewModelsFactory,
                   stickersTableFormatter,
                   albumResourcesPathResolver,
                   albumNavigationStateHolder,
                   overlayFactory,
                   createControllerCommand,
                   openGiftCenterCommand,
                   albumTextProvider,
                   albumFacade,
                   albumSession,
                   albumAnalytics,
                   inboxTimersFacade,
                   uiFactory,
                   createSetControllerCommand,
                   stickerSetSynchonizer,
                   parameters)
        {
            _userAvatarViewModelFactory = userAvatarViewModelFactory;
            _parameters = parameters;
        }

        protected override void SetAlbumSetData(SetViewModel viewModel,
            AppearanceEffect effect)
        {
            // Adds the set name to whatever the base sets for this view model and effect. The name
            // is written before the base call runs.
            View.SetAlbumSetName(viewModel.Name);
            base.SetAlbumSetData(viewModel, effect);
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Runs after the base initialization. It fills the friend's header with the name and
            // an avatar view model built from the avatar and frame id of the same user model.
            View.SetUser(_parameters.UserModel.Name, _userAvatarViewModelFactory.Create(
                _parameters.UserModel.Avatar,
                _parameters.UserModel.FrameId));
        }
    }
}
