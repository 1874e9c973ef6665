/*
 * Lays out a set's stickers in a 7-by-2 grid, with the last cell of each row left as an empty
 * placeholder.
 */
using BB.Features.Albums.Common.Layout.Set;
using BB.Features.Albums.Common.Models;

namespace BB.Features.Albums.Holiday.Layout.Set
{
    internal class HolidayAlbumStickersTableFormatter : IStickersTableFormatter
    {
        public int Columns { get; }
        public int Rows { get; }

        public HolidayAlbumStickersTableFormatter() 
        {
            Columns = 7;
            Rows = 2;
        }

        /// <summary>
        /// The grid has 14 cells. Inputs 0–6 fill cells 0–6, and input i from 7 on goes to cell
        /// i+1. Cells 7 and 13 are then set to empty. With 12 stickers, inputs 7–11 land in cells
        /// 8–12, so each row holds 6 stickers and 1 empty cell. Fewer than 7 inputs throw in the
        /// first loop. A 13th input is written to cell 13 and then replaced by the empty
        /// placeholder, and more than 13 inputs throw.
        /// </summary>
        public StickerViewModelBase[] Format(StickerViewModel[] viewModels)
        {
            var viewModels0 = new StickerViewModelBase[Columns * Rows];

            for (var i = 0; i < Columns; i++)
            {
                viewModels0[i] = viewModels[i];
            }

            for (var i = Columns; i < viewModels.Length; i++)
            {
                viewModels0[i + 1] = viewModels[i];
            }

            viewModels0[Columns] = EmptyStickerViewModel.Default;
            viewModels0[viewModels0.Length - 1] = EmptyStickerViewModel.Default;

            return viewModels0;
        }
    }
}
