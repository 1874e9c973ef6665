/*
 * Sizes and places a container's children on top of one another. Measure and Apply share the
 * Calculate pass: Measure uses zero offsets and only collects the size, while Apply turns its
 * fixed width and height into non-auto constraints and also places each child. Both report -1 as
 * the baseline.
 */
using System.Collections.Generic;
using SkiaSharp;

namespace lornerex.App.UI;

/// <summary>
/// Every child takes the whole client area less its margin, aligned there by its HAlign and VAlign
/// (Stretch fills the axis); children overlap. The content size is the largest child plus margin.
/// </summary>
class uiLayoutManager_Margin : uiLayoutManager
{
    static SKSize Calculate(IEnumerable<uiObject> objects, float offsetX, float offsetY,
                            uiSizeConstraint width, uiSizeConstraint height, bool applyPosition)
    {
        SKSize result = new SKSize(0, 0);
        foreach (uiObject o in objects)
        {
            if (!o.IsVisible)
                continue;

            // Each cell is the constraint less the child's margins, e.g. width 200 with 10 on each
            // side leaves 180.
            float cellW = width.Value - o.Margin.Width;
            float cellH = height.Value - o.Margin.Height;
            SKSize size = o.Measure(new uiSizeConstraint(cellW, width.Auto), new uiSizeConstraint(cellH, height.Auto)).Size;

            // The content size grows to the widest and tallest child including its margin, e.g. an
            // 80-wide child with 20 of margin needs 100.
            if (result.Width < size.Width + o.Margin.Width) result.Width = size.Width + o.Margin.Width;
            if (result.Height < size.Height + o.Margin.Height) result.Height = size.Height + o.Margin.Height;

            if (!applyPosition)
                continue;

            (float x, float w) = Align(o.LayoutBehavior.HAlign, cellW, size.Width);
            (float y, float h) = Align(o.LayoutBehavior.VAlign, cellH, size.Height);
            // The final position adds the caller's offset, the child's left or top margin and the
            // alignment offset.
            o.Place(offsetX + o.Margin.Left + x, offsetY + o.Margin.Top + y, w, h);
        }
        return result;
    }

    /// <summary>Offset and length of an item of the given size in a cell of the given length.</summary>
    internal static (float offset, float length) Align(uiAlign align, float cell, float size)
    {
        // With cell 100 and size 40, End gives (60, 40), Center gives (30, 40) and Stretch gives
        // (0, 100); any other value stays at the start. A size larger than the cell gives End and
        // Center a negative offset.
        switch (align)
        {
            case uiAlign.Stretch: return (0, cell);
            case uiAlign.End: return (cell - size, size);
            case uiAlign.Center:
            case uiAlign.BaselineOrCenter: return ((cell - size) / 2f, size);
            default: return (0, size);
        }
    }

    public override uiMeasureResult Measure(uiObject parent, IEnumerable<uiObject> objects, uiLayoutSettings layoutSettings,
                                            uiSizeConstraint availableWidth, uiSizeConstraint availableHeight)
    {
        if (objects == null) return new uiMeasureResult(0, 0, -1);
        return new uiMeasureResult(Calculate(objects, 0, 0, availableWidth, availableHeight, false), -1);
    }

    public override uiMeasureResult Apply(uiObject parent, IEnumerable<uiObject> objects, uiLayoutSettings layoutSettings,
                                          float offsetX, float offsetY, float width, float height)
    {
        if (objects == null) return new uiMeasureResult(0, 0, -1);
        return new uiMeasureResult(Calculate(objects, offsetX, offsetY, new uiSizeConstraint(width, false), new uiSizeConstraint(height, false), true), -1);
    }
}
