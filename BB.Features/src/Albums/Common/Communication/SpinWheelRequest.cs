/*
 * Body of spinWheel: the base sid, a wheel key, the album id and full sticker records.
 */
#pragma warning disable 649

using BB.Features.Communication.Common.Model;

namespace BB.Features.Albums.Common.Communication
{
    public class SpinWheelRequest : AuthenticatedRequestBase
    {
        public string key;
        public int albumId;
        public AlbumSticker[] stickers;
    }
}
