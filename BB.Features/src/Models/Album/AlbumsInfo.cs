/*
 * Immutable album visibility data. AlbumsInfo wraps an AlbumVisibilityInfo, which holds a profile
 * badge flag, the album shown on the profile tab and an array of friend albums, each with its own
 * button flag. Constructors store the given references, including the array, as is.
 */
namespace BB.Features.Models.Album
{
    public class AlbumsInfo
    {
        public readonly AlbumVisibilityInfo Visibility;

        public AlbumsInfo(AlbumVisibilityInfo visibility)
        {
            this.Visibility = visibility;
        }
    }

    public class AlbumVisibilityInfo
    {
        public readonly bool ProfileBadge;
        public readonly ProfileTab ProfileTab;
        /// <summary>
        /// The readonly field fixes the array reference, not its elements.
        /// </summary>
        public readonly FriendAlbum[] FriendAlbums;

        public AlbumVisibilityInfo(bool profileBadge, ProfileTab tab, FriendAlbum[] friendAlbums)
        {
            this.ProfileBadge = profileBadge;
            this.ProfileTab = tab;
            this.FriendAlbums = friendAlbums;
        }
    }

    public class FriendAlbum
    {
        public readonly int AlbumId;
        public readonly bool ButtonEnabled;

        public FriendAlbum(int albumId, bool buttonEnabled)
        {
            this.AlbumId = albumId;
            this.ButtonEnabled = buttonEnabled;
        }
    }

    public class ProfileTab
    {
        public readonly int AlbumId;

        public ProfileTab(int albumId)
        {
            this.AlbumId = albumId;
        }
    }
}
