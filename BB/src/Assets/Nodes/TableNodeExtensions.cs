/*
 * Computes a scroll offset that places a given table cell in the middle of the viewport. Each axis
 * is passed through GetInRange with 0 and content size minus viewport size as bounds, and Center
 * applies the result as ContentOffset.
 */
using BB.Utils;
using Monosyne;
using Monosyne.MVC;
using Monosyne.Scene.V3.Widgets;

namespace BB.Assets.Nodes {
    public static class TableNodeExtensions {
        public static void Center(this TableNode tableNode, Index index) {
            tableNode.ContentOffset = CalculateIndexOffset(tableNode, index);
        }

        public static Vector2D CalculateIndexOffset(this TableNode tableNode, Index index) {
            var rect = tableNode.VisualRect(index);
            // Example: a cell at X 500 with width 100 in a 300 wide viewport gives 500 - (300 -
            // 100) / 2 = 400, which lies inside 0 to 700 for 1000 wide content.
            var offset = new Vector2D(rect.X - (tableNode.ViewportSize.Width - rect.Width) / 2,
                rect.Y - (tableNode.ViewportSize.Height - rect.Height) / 2);
            return new Vector2D(offset.X.GetInRange(0, tableNode.ContentSize.Width - tableNode.ViewportSize.Width),
                offset.Y.GetInRange(0, tableNode.ContentSize.Height - tableNode.ViewportSize.Height));
        }
    }
}
