/*
 * Docks children against the edges of a client rectangle that shrinks as children are added, in
 * the order given. Each Left, Right, Top or Bottom child is measured against the space still left,
 * optionally placed along its edge, and then cut off that side of the rectangle. A Fill child
 * takes whatever remains without shrinking it. Calculate does both measuring and placing: Measure
 * runs it with placement off at offset zero to get the needed size, and Apply runs it with
 * placement on, the given offset and fixed width and height. The returned rectangle carries only a
 * size at origin 0,0.
 */
using System.Collections.Generic;
using System.Linq;

using SkiaSharp;

namespace lornerex.App.UI;

class uiLayoutManager_Dock : uiLayoutManager
{
    /// <summary>
    /// Walks the children once. It keeps clientRect as the space not yet claimed, relative to the
    /// origin, and adds offsetX/offsetY only when placing. It also sums what each edge uses, then
    /// derives the size the whole set needs.
    /// </summary>
    public static SKRect Calculate(
        IEnumerable<uiObject> objects,
        float offsetX,
        float offsetY,
        uiSizeConstraint width,
        uiSizeConstraint height,
        bool applyPosition)
    {
        // -- accumulated edge and center space sizes --
        float dockLeftTopWidth = 0;
        float dockTopHeight = 0;
        float dockRightBottomWidth = 0;
        float dockBottomHeight = 0;
        float dockFillWidth = 0;
        float dockFillHeight = 0;

        // -- maximum required widths and heights for top/bottom and left/right edge boxes --
        float maxLeftRightHeight = 0;
        float maxTopBottomWidth = 0;

        // Starts as the full area. Left and Top move inward as edge children claim space, as do
        // Right and Bottom, so children docked later sit inside earlier ones.
        SKRect clientRect = new SKRect(0, 0, width.Value, height.Value);

        foreach (uiObject o in objects)
        {
            // Hidden children are neither measured nor counted and take no space.
            if (!o.IsVisible)
                continue;

            // Each child is measured against the remaining space minus its own margin, keeping the
            // caller's Auto flags, so an earlier edge child limits every later one.
            SKSize desiredSize = o.Measure(
                new uiSizeConstraint(clientRect.Width - o.Margin.Width, width.Auto), 
                new uiSizeConstraint(clientRect.Height - o.Margin.Height, height.Auto));

            // -- left dock --
            if (o.LayoutBehavior.Dock == uiDock.Left)
            {
                // A left child keeps its measured width; VAlign only decides its height and
                // vertical position within the remaining strip.
                float w = desiredSize.Width;

                // Tracks the tallest left/right child including margins, which becomes a lower
                // bound on the total height.
                if (maxLeftRightHeight < desiredSize.Height + o.Margin.Height)
                    maxLeftRightHeight = desiredSize.Height + o.Margin.Height;

                if (applyPosition)
                {
                    // Only Stretch, Start, End and Center place the child in these checks; Stretch
                    // fills the strip's height minus margins.
                    if (o.LayoutBehavior.VAlign == uiAlign.Stretch)
                    {
                        o.Place(offsetX + clientRect.Left + o.Margin.Left, 
                                offsetY + clientRect.Top + o.Margin.Top, 
                                w, 
                                clientRect.Height - o.Margin.Height);
                    }

                    if (o.LayoutBehavior.VAlign == uiAlign.Start)
                    {
                        o.Place(offsetX + clientRect.Left + o.Margin.Left, 
                                offsetY + clientRect.Top + o.Margin.Top, 
                                w, 
                                desiredSize.Height);
                    }

                    // End puts the bottom margin at the strip's bottom. With strip height 100,
                    // margins 4 top and 6 bottom and desired height 30, h = 100 - 10 - 30 = 60, so
                    // the child spans 64 to 94 from the strip top.
                    if (o.LayoutBehavior.VAlign == uiAlign.End)
                    {
                        float h = clientRect.Height - o.Margin.Height - desiredSize.Height;

                        o.Place(offsetX + clientRect.Left + o.Margin.Left, 
                                offsetY + clientRect.Top + o.Margin.Top + h, 
                                w, 
                                desiredSize.Height);
                    }

                    // Center halves that gap. The same numbers give h = 30, so the child spans 34
                    // to 64.
                    if (o.LayoutBehavior.VAlign == uiAlign.Center)
                    {
                        float h = (clientRect.Height - o.Margin.Height - desiredSize.Height) / 2;

                        o.Place(offsetX + clientRect.Left + o.Margin.Left, 
                                offsetY + clientRect.Top + o.Margin.Top + h, 
                                w, 
                                desiredSize.Height);
                    }
                }

                // Claims the child's width plus its horizontal margins from the left, both in the
                // running total and in the remaining rectangle.
                dockLeftTopWidth += w + o.Margin.Width;
                clientRect.Left += w + o.Margin.Width;
            }

            // -- right dock --
            if (o.LayoutBehavior.Dock == uiDock.Right)
            {
                float w = desiredSize.Width;

                if (maxLeftRightHeight < desiredSize.Height + o.Margin.Height)
                    maxLeftRightHeight = desiredSize.Height + o.Margin.Height;

                if (applyPosition)
                {
                    if (o.LayoutBehavior.VAlign == uiAlign.Stretch)
                    {
                        // Right children are placed from the current right edge inward: x is that
                        // edge minus the child's width and right margin.
                        o.Place(offsetX + clientRect.Right - w - o.Margin.Right, 
                                offsetY + clientRect.Top + o.Margin.Top, 
                                w, 
                                clientRect.Height - o.Margin.Height);
                    }

                    if (o.LayoutBehavior.VAlign == uiAlign.Start)
                    {
                        o.Place(offsetX + clientRect.Right - w - o.Margin.Right, 
                                offsetY + clientRect.Top + o.Margin.Top, 
                                w, 
                                desiredSize.Height);
                    }

                    if (o.LayoutBehavior.VAlign == uiAlign.End)
                    {
                        float h = clientRect.Height - o.Margin.Height - desiredSize.Height;

                        o.Place(offsetX + clientRect.Right - w - o.Margin.Right, 
                                offsetY + clientRect.Top + o.Margin.Top + h, 
                                w, 
                                desiredSize.Height);
                    }

                    if (o.LayoutBehavior.VAlign == uiAlign.Center)
                    {
                        float h = (clientRect.Height - o.Margin.Height - desiredSize.Height) / 2;

                        o.Place(offsetX + clientRect.Right - w - o.Margin.Right, 
                                offsetY + clientRect.Top + o.Margin.Top + h, 
                                w, 
                                desiredSize.Height);
                    }
                }

                dockRightBottomWidth += w + o.Margin.Width;
                clientRect.Right -= w + o.Margin.Width;
            }

            // -- top dock --
            if (o.LayoutBehavior.Dock == uiDock.Top)
            {
                // Top children keep their measured height; HAlign decides their width and
                // horizontal position, mirroring the left/right VAlign cases.
                float w = desiredSize.Width;
                float h = desiredSize.Height;

                // Tracks the widest top/bottom child including margins, which becomes a lower
                // bound on the total width.
                if (maxTopBottomWidth < w + o.Margin.Width)
                    maxTopBottomWidth = w + o.Margin.Width;

                if (applyPosition)
                {
                    if (o.LayoutBehavior.HAlign == uiAlign.Stretch)
                    {
                        o.Place(offsetX + clientRect.Left + o.Margin.Left,
                                offsetY + clientRect.Top + o.Margin.Top,
                                clientRect.Width - o.Margin.Width,
                                h);
                    }

                    if (o.LayoutBehavior.HAlign == uiAlign.Start)
                    {
                        o.Place(offsetX + clientRect.Left + o.Margin.Left,
                                offsetY + clientRect.Top + o.Margin.Top,
                                w,
                                h);
                    }

                    if (o.LayoutBehavior.HAlign == uiAlign.End)
                    {
                        // End makes the gap left of the child equal to the remaining width minus
                        // margins and desired width, so its right margin meets the rectangle's
                        // right edge.
                        float newW = clientRect.Width - o.Margin.Width - desiredSize.Width;

                        o.Place(offsetX + clientRect.Left + o.Margin.Left + newW,
                                offsetY + clientRect.Top + o.Margin.Top,
                                w,
                                h);
                    }

                    if (o.LayoutBehavior.HAlign == uiAlign.Center)
                    {
                        float newW = (clientRect.Width - o.Margin.Width - desiredSize.Width) / 2f;

                        o.Place(offsetX + clientRect.Left + o.Margin.Left + newW,
                                offsetY + clientRect.Top + o.Margin.Top,
                                w,
                                h);
                    }
                }

                // Later children, including Left/Right ones docked after this, start below it.
                dockTopHeight += h + o.Margin.Height;
                clientRect.Top += h + o.Margin.Height;
            }

            // -- bottom dock --
            if (o.LayoutBehavior.Dock == uiDock.Bottom)
            {
                float w = desiredSize.Width;
                float h = desiredSize.Height;

                if (maxTopBottomWidth < w + o.Margin.Width)
                    maxTopBottomWidth = w + o.Margin.Width;

                if (applyPosition)
                {
                    if (o.LayoutBehavior.HAlign == uiAlign.Stretch)
                    {
                        // y is taken up from the current bottom edge: bottom minus height minus
                        // bottom margin.
                        o.Place(offsetX + clientRect.Left + o.Margin.Left, 
                                offsetY + clientRect.Bottom - h - o.Margin.Bottom, 
                                clientRect.Width - o.Margin.Width, 
                                h);
                    }

                    if (o.LayoutBehavior.HAlign == uiAlign.Start)
                    {
                        o.Place(offsetX + clientRect.Left + o.Margin.Left, 
                                offsetY + clientRect.Bottom - h - o.Margin.Bottom, 
                                w, 
                                h);
                    }

                    if (o.LayoutBehavior.HAlign == uiAlign.End)
                    {
                        float newW = clientRect.Width - o.Margin.Width - desiredSize.Width;

                        o.Place(offsetX + clientRect.Left + o.Margin.Left + newW, 
                                offsetY + clientRect.Bottom - h - o.Margin.Bottom, 
                                w, 
                                h);
                    }

                    if (o.LayoutBehavior.HAlign == uiAlign.Center)
                    {
                        float newW = (clientRect.Width - o.Margin.Width - desiredSize.Width) / 2;

                        o.Place(offsetX + clientRect.Left + o.Margin.Left + newW, 
                                offsetY + clientRect.Bottom - h - o.Margin.Bottom, 
                                w, 
                                h);
                    }
                }

                dockBottomHeight += h + o.Margin.Height;
                clientRect.Bottom -= h + o.Margin.Height;
            }

            // -- fill --
            if (o.LayoutBehavior.Dock == uiDock.Fill)
            {
                // A Fill child raises both lower bounds and the fill size, but clientRect is not
                // reduced. Several Fill children therefore share the same remaining rectangle, and
                // children docked after a Fill still get that space.
                if (maxTopBottomWidth < desiredSize.Width + o.Margin.Width)
                    maxTopBottomWidth = desiredSize.Width + o.Margin.Width;

                if (maxLeftRightHeight < desiredSize.Height + o.Margin.Height)
                    maxLeftRightHeight = desiredSize.Height + o.Margin.Height;

                if (applyPosition)
                {
                    // Placement ignores the measured size: the child takes the whole remaining
                    // rectangle minus its margins.
                    o.Place(offsetX + clientRect.Left + o.Margin.Left, 
                            offsetY + clientRect.Top + o.Margin.Top, 
                            clientRect.Width - o.Margin.Width, 
                            clientRect.Height - o.Margin.Height);
                }

                // Only the largest Fill child counts, because fills overlap rather than stack.
                if (dockFillHeight < desiredSize.Height + o.Margin.Height)
                    dockFillHeight = desiredSize.Height + o.Margin.Height;
                if (dockFillWidth < desiredSize.Width + o.Margin.Width)
                    dockFillWidth = desiredSize.Width + o.Margin.Width;
            }
        }

        // The needed width is both side strips plus the widest fill, raised to the widest
        // top/bottom/fill child. Example with no margins, Left 100x40, Top 300x20 and Fill 50x60:
        // width = 100 + 0 + 50 = 150, raised to 300. Height = 20 + 0 + 60 = 80, which is above the
        // 60 lower bound, so the result is 300x80.
        float totalWidth = dockLeftTopWidth + dockRightBottomWidth + dockFillWidth;
        if (totalWidth < maxTopBottomWidth)
            totalWidth = maxTopBottomWidth;

        float totalHeight = dockTopHeight + dockBottomHeight + dockFillHeight;
        if (totalHeight < maxLeftRightHeight)
            totalHeight = maxLeftRightHeight;

        return new SKRect(0, 0, totalWidth, totalHeight);
    }

    /// <summary>
    /// Measures only, at offset 0 with placement off, so no child is moved.
    /// </summary>
    public override uiMeasureResult Measure(
        uiObject parent,
        IEnumerable<uiObject> objects,
        uiLayoutSettings layoutSettings,
        uiSizeConstraint availableWidth,
        uiSizeConstraint availableHeight)
    {
        // Null or empty input reports 0 x 0 without measuring anything; the combined manager
        // passes null for an empty group.
        if (objects == null || !objects.Any())
        {
            return new uiMeasureResult(0, 0, -1);
        }

        SKRect rc = Calculate(
            objects, 
            0f, 
            0f, 
            availableWidth, 
            availableHeight, 
            false);

        return new uiMeasureResult(rc.Width, rc.Height, -1);
    }

    public override uiMeasureResult Apply(
        uiObject parent,
        IEnumerable<uiObject> objects,
        uiLayoutSettings layoutSettings,
        float offsetX,
        float offsetY,
        float width,
        float height)
    {
        if (objects == null || !objects.Any())
        {
            return new uiMeasureResult(0, 0, -1);
        }

        // Width and height become fixed (non-Auto) constraints, so children are measured and
        // placed within exactly the given area.
        SKRect rc = Calculate(
            objects, 
            offsetX, 
            offsetY, 
            new uiSizeConstraint(width, false), 
            new uiSizeConstraint(height, false), 
            true);

        return new uiMeasureResult(rc.Width, rc.Height, -1);
    }
}
