/*
 * Lays out visible children in equal-width columns, masonry style: each item goes to the currently
 * shortest column, so columns fill to uneven heights. CalculateColumns picks the column count and
 * width from the tile width range and the spacing. Calculate measures every visible child at that
 * width and stacks it in its column. Measure and Apply share Calculate and differ only in whether
 * children are placed; both return the width and the tallest column's height.
 */
using System.Collections.Generic;
using SkiaSharp;

namespace lornerex.App.UI
{
    //-----------------------------------------------------------------------
    //-----------------------------------------------------------------------
    internal class uiLayoutManager_Tile : uiLayoutManager
    {
        //-------------------------------------------------------------------
        private static (int Count, float Width) CalculateColumns(float availableWidth, float minWidth, float maxWidth, float spacing)
        {
            // Starts from how many minWidth tiles fit; adding one spacing to the width accounts
            // for n tiles having only n-1 gaps. Example: width 1000, minWidth 200, maxWidth 300
            // and spacing 10 give 1010/210 = 4 columns of (1000-30)/4 = 242.5.
            int count = (int)((availableWidth + spacing) / (minWidth + spacing));
            if (count < 1) count = 1;

            float width = (availableWidth - (count - 1) * spacing) / count;

            // Try more columns
            while (width > maxWidth && count > 1)
            {
                // Adding a column narrows the rest, so this stops at the first count whose width
                // fits maxWidth.
                count++;
                width = (availableWidth - (count - 1) * spacing) / count;
            }

            // Avoid too narrow
            if (count > 1 && width < minWidth)
            {
                // Runs when the added columns pushed the width below minWidth, for example when
                // minWidth exceeds maxWidth; one column is the lower bound.
                count--;
                if (count < 1) count = 1;
                // With maxWidth 220 in the same example, 242.5 is too wide, so 5 columns of 192
                // are tried; that is below 200, so this step returns to 4 columns of 242.5, above
                // maxWidth.
                width = (availableWidth - (count - 1) * spacing) / count;
            }

            return (count, width);
        }
        //-------------------------------------------------------------------
        private static SKSize Calculate(IEnumerable<uiObject> objects,
                                        uiLayoutSettings_Tile settings,
                                        float hSpacing,
                                        float vSpacing,
                                        float offsetX,
                                        float offsetY,
                                        float availableWidth,
                                        bool placeItems)
        {
            var (columns, tileWidth) = CalculateColumns(availableWidth, settings.MinTileWidth, settings.MaxTileWidth, hSpacing);

            // Only visible children count; with none, the column count from the width is kept, the
            // loops below do nothing, and the height is 0.
            int objectCount = 0;
            foreach (var obj in objects)
                if (obj.IsVisible)
                    objectCount++;

            // Shrink column count if fewer items than slots
            if (columns > objectCount && objectCount > 0)
            {
                columns = objectCount;
                // Example: 4 columns but only 2 items gives 2 columns of (1000-10)/2 = 495, so a
                // few items spread over the full width.
                tileWidth = (availableWidth - (columns - 1) * hSpacing) / columns;
            }

            // Track heights and X positions per column independently
            float[] columnWidths = new float[columns];
            // columnWidths holds each column's left x rather than its width, for example 0, 252.5,
            // 505 and 757.5 for 242.5-wide tiles with spacing 10; columnHeights holds each
            // column's used height, starting at 0.
            float[] columnHeights = new float[columns];
            for (int i = 0; i < columns; i++)
                columnWidths[i] = i * (tileWidth + hSpacing);

            foreach (var obj in objects)
            {
                if (!obj.IsVisible) continue;

                // Find the column with the smallest height (pixel-based)
                int col = 0;
                var height = columnHeights[0];
                for (int c = 1; c < columns; c++)
                {
                    // Strict less-than gives ties to the lowest index, so the first items fill the
                    // columns from left to right.
                    if (columnHeights[c] < height) { height = columnHeights[c]; col = c; }
                }

                // Measure object with column width (minus margin)
                float childWidth = tileWidth - obj.Margin.Width;
                // Height is auto so the child takes its natural height; children are measured
                // again on every Measure and every Apply call.
                var childResult = obj.Measure(new uiSizeConstraint(childWidth, false),
                                              uiSizeConstraint.AutoSize);

                float x = columnWidths[col] + obj.Margin.Left;
                float y = columnHeights[col] + obj.Margin.Top;

                // Add vertical spacing before every item except the first in each column
                if (columnHeights[col] > 0) y += vSpacing;

                // Measure passes placeItems false and zero offsets, so positions are computed but
                // no child moves.
                if (placeItems) obj.Place(offsetX + x, offsetY + y, childResult.Width, childResult.Height);

                // The column height ends at the item's bottom margin edge; y already includes the
                // top margin.
                columnHeights[col] = y + childResult.Height + obj.Margin.Bottom;
            }

            // Total height = tallest column
            float totalWidth = columns * tileWidth + (columns - 1) * hSpacing;
            // tileWidth is always recomputed from the same column count, so the width above works
            // out to availableWidth.
            float totalHeight = 0f;
            for (int x = 0; x < columns; x++)
                if (columnHeights[x] > totalHeight)
                    totalHeight = columnHeights[x];

            return new SKSize(totalWidth, totalHeight);
        }
        //-------------------------------------------------------------------
        public override uiMeasureResult Measure(uiObject parent,
                                               IEnumerable<uiObject> objects,                      
                                               uiLayoutSettings layoutSettings,
                                               uiSizeConstraint availableWidth,
                                               uiSizeConstraint availableHeight)
        {
            if (objects == null) return new uiMeasureResult(0, 0, -1);
            // availableWidth.Value is used even when the constraint is auto; the SKSize result
            // becomes a uiMeasureResult with baseline -1 through its implicit conversion.
            return Calculate(objects, layoutSettings.Tile, parent.HSpacing, parent.VSpacing, 0, 0, availableWidth.Value, false);
        }
        //-------------------------------------------------------------------
        public override uiMeasureResult Apply(uiObject parent,
                                              IEnumerable<uiObject> objects,
                                              uiLayoutSettings layoutSettings,                                              
                                              float offsetX,
                                              float offsetY,
                                              float width,
                                              float height)
        {
            if (objects == null) return new uiMeasureResult(0, 0, -1);
            var result = Calculate(objects, layoutSettings.Tile, parent.HSpacing, parent.VSpacing, offsetX, offsetY, width, true);
            return new uiMeasureResult(result.Width, result.Height, -1); 
        }
        //-------------------------------------------------------------------
    }
    //-----------------------------------------------------------------------
    //-----------------------------------------------------------------------
}
