/*
 * Lays sticker view models out in a table of Columns by Rows and returns base-typed cells, so the
 * result can hold other StickerViewModelBase subtypes.
 */
using BB.Features.Albums.Common.Models;

namespace BB.Features.Albums.Common.Layout.Set
{
    public interface IStickersTableFormatter
    {
        int Columns { get; }

        int Rows { get; }

        StickerViewModelBase[] Format(StickerViewModel[] viewModels);
    }
}
