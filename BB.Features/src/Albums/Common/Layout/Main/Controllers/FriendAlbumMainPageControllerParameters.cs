/*
 * Holds the user model passed to a friend's album main page controller.
 */
using BB.Features.User.Models;

namespace BB.Features.Albums.Common.Layout.Main.Controllers {
  internal class FriendAlbumMainPageControllerParameters {
    public readonly UserModel UserModel;

    public FriendAlbumMainPageControllerParameters(UserModel userModel) {
      UserModel = userModel;
    }
  }
}
