/*
 * Main album page view that can also display a user's avatar model.
 */
using BB.Features.Albums.Common.Models;
using BB.Features.User.Avatar.Views;

namespace BB.Features.Albums.Common.Layout.Main.Views
{
    public interface IFriendAlbumMainPageView : IAlbumMainPageView
    {
        void SetUser(UserAvatarViewModel model);
    }
}
