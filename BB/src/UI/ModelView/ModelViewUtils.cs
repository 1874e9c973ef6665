/*
 * Builds a TableNode around a data-view binding and sizes it to the given area, with columns of
 * equal default width.
 */
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.UI.ModelView
{
    public class ModelViewUtils
    {
        public static TableNode CreateTable(Monosyne.Game game, Monosyne.MVC.DataViewBinding binding, Size size, int columns = 1)
        {
            var result = new TableNode(game, binding);
            InitTable(result, size, columns);
            return result;
        }

        private static void InitTable(TableNode table, Size size, int columns = 1)
        {
            table.BoundingRect = new Rectangle(0, 0, size.Width, size.Height);
            // Splits the width evenly; for example, a width of 600 with 3 columns gives columns
            // 200 wide. columns must be positive.
            table.DefaultColumnWidth = size.Width / columns;
            table.DefaultRowResizeMode = ResizeMode.KeepHeightRelation;
        }
    }
}
