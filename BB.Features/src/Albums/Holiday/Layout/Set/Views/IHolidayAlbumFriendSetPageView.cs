/*
 * Holiday set page that also shows a user name with an avatar, and a set name given as plain text.
 */
using BB.Features.Albums.Common.Layout.Set.Views;
using BB.Features.User.Avatar.Views;

namespace BB.Features.Albums.Holiday.Layout.Set.Views
{
    public interface IHolidayAlbumFriendSetPageView :
        IHolidayAlbumSetPageView
    {
        void SetUser(string userName, UserAvatarViewModel model);

        void SetAlbumSetName(string setName);
    }
}
