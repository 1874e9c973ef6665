/*
 * Friend album data that carries both the user's stickers and the friend's stickers.
 */
#pragma warning disable 649

namespace BB.Features.Albums.Common.Communication
{
    public class GetFriendDataResponse : GetDataResponseBase
    {
        public AlbumSticker[] user_stickers;
        public AlbumSticker[] friend_stickers;
    }
}
