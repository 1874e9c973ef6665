/*
 * Album parameters for viewing another user's album. They add that user's model to the initial
 * navigation state and the open source.
 */
using BB.Features.Albums.Common.Analytics;
using BB.Features.User.Models;

namespace BB.Features.Albums.Common.Layout.Controllers
{
    internal class FriendAlbumControllerParameters : AlbumControllerParameters
    {
        #region Fields

        public readonly UserModel UserModel;

        #endregion Fields

        public FriendAlbumControllerParameters(NavigationState state, OpenAlbumSource source, UserModel userModel) : base(state, source)
        {
            UserModel = userModel;
        }
    }
}
