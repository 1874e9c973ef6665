/*
 * The user's own album data: the shared base fields plus the user's stickers.
 */
#pragma warning disable 649

namespace BB.Features.Albums.Common.Communication
{
    public class GetDataResponse : GetDataResponseBase
    {
        public AlbumSticker[] album_stickers;
    }
}
