/*
 * Profile badge flag, profile tab settings and an array of friend albums.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public class AlbumsVisibilityDto
    {
        public bool profile_badge;
        public ProfileTabDto profile_tab;
        public FriendAlbumDto[] friend_albums;
    }
}
