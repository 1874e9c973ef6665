/*
 * Body of processStickerPage: the base sid, the album id and the sticker ids.
 */
#pragma warning disable 649

using BB.Features.Communication.Common.Model;

namespace BB.Features.Albums.Common.Communication
{
    public class ProcessStickerPageRequest : AuthenticatedRequestBase
    {
        public int albumId;
        public int[] stickersIds;
    }
}
