/*
 * Pairs an album id with a friend badge button flag.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public class FriendAlbumDto
    {
        public int album_id;

        public bool friend_badge_button;
    }
}
