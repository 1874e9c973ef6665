/*
 * Response type for processStickerPage; the class declares no fields.
 */
namespace BB.Features.Albums.Common.Communication
{
    public class ProcessStickerPageResponse
    {
    }
}
