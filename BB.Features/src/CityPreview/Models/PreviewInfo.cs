/*
 * Immutable preview-group flags for the user, one for bingo and one for slot; the shared Default
 * instance has both set to false.
 */
using BB.Features.CityPreview.Dtos;

namespace BB.Features.CityPreview.Models
{
    public class PreviewInfo
    {
        public readonly bool IsBingoPreviewUser;
        public readonly bool IsSlotPreviewUser;

        public PreviewInfo(bool isBingoPreviewUser, bool isSlotPreviewUser)
        {
            IsBingoPreviewUser = isBingoPreviewUser;
            IsSlotPreviewUser = isSlotPreviewUser;
        }

        public static readonly PreviewInfo Default = new PreviewInfo(false, false);
    }
}
