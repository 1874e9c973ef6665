/*
 * Completed-sticker data listing the sticker views to show; the array defaults to empty, not null.
 */
using BB.Features.Albums.Common.Models;

namespace BB.Features.Albums.Common.CompletedItems.Models
{
    public class CompletedStickersModel : CompletedItemModelBase
    {
        public const int MaxStickersPerModel = 12;
        public StickerViewModel[] Stickers = System.Array.Empty<StickerViewModel>();
    }
}
