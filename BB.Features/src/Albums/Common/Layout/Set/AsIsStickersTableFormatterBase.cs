/*
 * Holds a fixed Columns by Rows grid of stickers and fills it with the incoming view models in
 * their given order, with no reordering or gaps.
 */
using BB.Features.Albums.Common.Models;

namespace BB.Features.Albums.Common.Layout.Set
{
    internal abstract class AsIsStickersTableFormatterBase : IStickersTableFormatter
    {
        protected AsIsStickersTableFormatterBase(int columns, int rows)
        {
            Columns = columns;
            Rows = rows;
        }

        public int Columns { get; }
        public int Rows { get; }

        public StickerViewModelBase[] Format(StickerViewModel[] viewModels)
        {
            // The grid takes the first Columns * Rows items and ignores any extra ones. For
            // example, 4 columns by 2 rows copies items 0 to 7. If fewer items are passed, the
            // index goes past the array and throws.
            var size = Columns * Rows;
            var result = new StickerViewModelBase[size];
            for (var i = 0; i < size; i++)
            {
                result[i] = viewModels[i];
            }

            return result;
        }
    }
}
