/*
 * Reuses the shared main-page controller with a friend-specific view and analytics. Once the base
 * has created the view and filled in sets, progress and headers, it builds an avatar from the
 * friend's user model and hands it to the view.
 */
using BB.Features.Albums.Common.Analytics;
using BB.Features.Albums.Common.Layout.Main.Views;
using BB.Features.Albums.Common.Layout.Set;
using BB.Features.Albums.Common.Status;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Views;

namespace BB.Features.Albums.Common.Layout.Main.Controllers {
  /// <summary>
  /// Main page for a friend's album. It adds the friend's avatar to the shared page.
  /// </summary>
  internal class FriendAlbumMainPageController : AlbumMainPageControllerBase<IFriendAlbumMainPageView> {
    private readonly IUserAvatarViewModelFactory _userAvatarViewModelFactory;
    private readonly FriendAlbumMainPageControllerParameters _parameters;

    /// <summary>
    /// The friend analytics goes to the base, which uses it to report set clicks.
    /// </summary>
    public FriendAlbumMainPageController(ISetViewModelFactory setViewModelFactory,
                                         IAlbumFacade albumFacade,
                                         AlbumSession albumSession,
                                         IFriendAlbumAnalytics albumAnalytics,
                                         IAlbumResourcesPathResolver albumResourcesPathResolver,
                                         BB.Assets.IUiFactory uiFactory,
                                         IUserAvatarViewModelFactory userAvatarViewModelFactory,
                                         FriendAlbumMainPageControllerParameters parameters) :
      base(setViewModelFactory,
           albumFacade,
           albumSession,
           albumAnalytics,
           albumResourcesPathResolver,
           uiFactory) {
      _userAvatarViewModelFactory = userAvatarViewModelFactory;
      _parameters = parameters;
    }

    protected override void OnInitialize() {
      // The base call creates View, so it has to run before SetUser.
      base.OnInitialize();

      var userModel = _parameters.UserModel;
      // The avatar is set only here at initialization. A session data change makes the base
      // rebuild the sets and headers but does not call this again, so the avatar stays as first
      // set.
      var viewModel = _userAvatarViewModelFactory.Create(userModel.Avatar, userModel.FrameId);
      View.SetUser(viewModel);
    }
  }
}
