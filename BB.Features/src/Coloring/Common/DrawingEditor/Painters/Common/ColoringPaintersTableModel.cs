/*
 * Lays painter view models out row by row in a fixed number of columns.
 */
namespace BB.Features.Coloring.Common.DrawingEditor.Painters.Common
{
    using BB.Features.Coloring.Common.DrawingEditor.Painters.ViewModels;
    using BB.Features.Infra;
    using Monosyne.MVC;
    using Index = Monosyne.MVC.Index;

    internal class ColoringPaintersTableModel : TableModel<ColoringPainterViewModelBase>, IColoringPaintersTableModel
    {
        /// <summary>
        /// Rows are rounded up: 17 items in 5 columns give 4 rows, the last holding 2.
        /// </summary>
        public ColoringPaintersTableModel(int columnsCount, ColoringPainterViewModelBase[] items) : base((int)System.Math.Ceiling((double)items.Length / columnsCount), columnsCount, items)
        {
        }

        public ColoringPainterViewModelBase[] PainterViewModels
        {
            get { return Items; }
        }

        /// <summary>
        /// Row-major position: with 5 columns, row 2 column 3 maps to item 13.
        /// </summary>
        protected override int GetLinearIndex(Index index)
        {
            return ColumnsCount * index.Row + index.Column;
        }
    }
}
