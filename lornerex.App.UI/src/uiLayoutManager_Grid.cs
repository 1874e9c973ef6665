/*
 * Lays out a container's visible children in a grid in two passes. First every child is measured
 * against the whole area, and Sizes turns these natural sizes, margins included, into column
 * widths and row heights by the same rules for both axes. Measure stops at the grid's total size;
 * Apply also aligns the grid in its area and then measures and places each child inside the cells
 * it spans. When a constraint is auto, Fit sharing and stretching are skipped for that axis.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SkiaSharp;

namespace lornerex.App.UI;

/// <summary>
/// Children in the cells of the container's grid (Column, Row, spans). Column widths and row heights
/// come from their definitions: Constant = the value, Content = the largest child of span one,
/// Fit = a share (by value) of the space left, ContentOrFit = content, grown like Fit when space is
/// left; then clamped to min and max. Stretched definitions share what is still left. Spacing of
/// the container goes between cells; each child is aligned in its cell by its HAlign and VAlign.
/// </summary>
class uiLayoutManager_Grid : uiLayoutManager
{
    /// <summary>
    /// Gives one size per definition from items of (track index, span, size with margin); Content
    /// tracks look only at span-one items, and an index outside the definitions adds nothing.
    /// Example: available 300, spacing 10, Constant 50, Fit 1, Fit 2: fixedSum 50, left 300 - 50 -
    /// 20 = 230, weights 3, so the sizes are 50, 76.7 and 153.3, which fill exactly 300.
    /// </summary>
    static float[] Sizes(List<uiGridSizeDefinition> defs, float available, bool auto, float spacing,
                         IEnumerable<(int index, int span, float size)> items)
    {
        int n = defs.Count;
        float[] sizes = new float[n];
        float[] content = new float[n];
        foreach (var (index, span, size) in items)
            if (span == 1 && index >= 0 && index < n && content[index] < size)
                content[index] = size;

        float fixedSum = 0, weights = 0;
        for (int i = 0; i < n; i++)
        {
            var d = defs[i];
            switch (d.Mode)
            {
                case uiSizeMode.Constant: sizes[i] = d.Value; break;
                case uiSizeMode.Content:
                case uiSizeMode.ContentOrFit: sizes[i] = content[i]; break;
                case uiSizeMode.Fit: sizes[i] = 0; break;
            }
            // Max is raised to Min when it is smaller, so Min wins over a conflicting Max; Fit
            // tracks start at their Min here.
            sizes[i] = Math.Clamp(sizes[i], d.Min, Math.Max(d.Min, d.Max));
            fixedSum += sizes[i];
            // Negative values weigh zero, and in auto mode no weights are summed, so no track
            // grows.
            if ((d.Mode == uiSizeMode.Fit || d.Mode == uiSizeMode.ContentOrFit) && !auto) weights += Math.Max(0, d.Value);
        }

        // Space left after every track's current size and the gaps between tracks; zero or one
        // track has no gap.
        float left = available - fixedSum - spacing * Math.Max(0, n - 1);
        if (!auto && left > 0 && weights > 0)
        {
            for (int i = 0; i < n; i++)
            {
                var d = defs[i];
                if (d.Mode != uiSizeMode.Fit && d.Mode != uiSizeMode.ContentOrFit) continue;
                float share = left * Math.Max(0, d.Value) / weights;
                // Fit takes its share outright, replacing its starting Min, while ContentOrFit
                // keeps its content size when the share is smaller.
                float grown = d.Mode == uiSizeMode.Fit ? share : Math.Max(sizes[i], share);
                grown = Math.Clamp(grown, d.Min, Math.Max(d.Min, d.Max));
                sizes[i] = grown;
            }
        }

        if (!auto)
        {
            // Whatever is still free after clamping is split evenly among stretched tracks, e.g.
            // 20 left over and two stretched tracks add 10 each; this step does not clamp to Max.
            float used = sizes.Sum() + spacing * Math.Max(0, n - 1);
            int stretched = defs.Count(d => d.IsStretched);
            if (available > used && stretched > 0)
                for (int i = 0; i < n; i++)
                    if (defs[i].IsStretched) sizes[i] += (available - used) / stretched;
        }
        return sizes;
    }

    /// <summary>
    /// Shared by Measure and Apply; with applyPosition false nothing is placed and only the totals
    /// come back. Invisible children neither size tracks nor get placed.
    /// </summary>
    static SKSize Calculate(uiObject parent, IEnumerable<uiObject> objects, uiLayoutSettings_Grid grid,
                            float offsetX, float offsetY, uiSizeConstraint width, uiSizeConstraint height, bool applyPosition)
    {
        var visible = objects.Where(o => o.IsVisible).ToList();
        float hs = parent.HSpacing, vs = parent.VSpacing;

        // Natural sizes of the children, measured against the whole area.
        var measured = visible.Select(o => (o, size: o.Measure(new uiSizeConstraint(width.Value - o.Margin.Width, true),
                                                              new uiSizeConstraint(height.Value - o.Margin.Height, true)).Size)).ToList();

        // Sizes include the margin, so a track holds the whole outer box of each child.
        float[] cols = Sizes(grid.Columns, width.Value, width.Auto, hs,
                             measured.Select(m => (m.o.LayoutBehavior.Grid.Column, m.o.LayoutBehavior.Grid.ColumnSpan, m.size.Width + m.o.Margin.Width)));
        float[] rows = Sizes(grid.Rows, height.Value, height.Auto, vs,
                             measured.Select(m => (m.o.LayoutBehavior.Grid.Row, m.o.LayoutBehavior.Grid.RowSpan, m.size.Height + m.o.Margin.Height)));

        // Total is the tracks plus one gap between each pair; no tracks give zero.
        float totalW = cols.Sum() + hs * Math.Max(0, cols.Length - 1);
        float totalH = rows.Sum() + vs * Math.Max(0, rows.Length - 1);

        if (applyPosition)
        {
            // The offset is clamped at zero, so a grid larger than its area starts at the left or
            // top edge rather than moving out of it.
            float gx = Math.Max(0, uiLayoutManager_Margin.Align(grid.HAlign, width.Value, totalW).offset);
            float gy = Math.Max(0, uiLayoutManager_Margin.Align(grid.VAlign, height.Value, totalH).offset);
            foreach (var (o, _) in measured)
            {
                var g = o.LayoutBehavior.Grid;
                // Out-of-range positions are clamped onto the first or last track and spans below
                // one count as one, so every child is placed; spans past the end are cut, e.g.
                // four columns, Column 3 and span 2 give c0 3 and c1 4.
                int c0 = Math.Clamp(g.Column, 0, cols.Length - 1), r0 = Math.Clamp(g.Row, 0, rows.Length - 1);
                int c1 = Math.Min(cols.Length, c0 + Math.Max(1, g.ColumnSpan)), r1 = Math.Min(rows.Length, r0 + Math.Max(1, g.RowSpan));
                // Left edge is the sum of the earlier columns plus one gap each, e.g. columns 50,
                // 100 and 80 with spacing 10 and Column 2 give x = 150 + 20 = 170.
                float x = gx + cols.Take(c0).Sum() + hs * c0;
                float y = gy + rows.Take(r0).Sum() + vs * r0;
                // Cell width covers the spanned columns and the gaps inside them, minus the
                // child's margin.
                float cw = cols.Skip(c0).Take(c1 - c0).Sum() + hs * (c1 - c0 - 1) - o.Margin.Width;
                float ch = rows.Skip(r0).Take(r1 - r0).Sum() + vs * (r1 - r0 - 1) - o.Margin.Height;

                // Second measure with the fixed cell size; the result is capped to the cell before
                // alignment, so a child never gets more than its cell.
                SKSize size = o.Measure(new uiSizeConstraint(cw, false), new uiSizeConstraint(ch, false)).Size;
                (float ax, float aw) = uiLayoutManager_Margin.Align(o.LayoutBehavior.HAlign, cw, Math.Min(size.Width, cw));
                (float ay, float ah) = uiLayoutManager_Margin.Align(o.LayoutBehavior.VAlign, ch, Math.Min(size.Height, ch));
                // The margin's left and top shift the child inside its cell, on top of the
                // container offset.
                o.Place(offsetX + x + o.Margin.Left + ax, offsetY + y + o.Margin.Top + ay, aw, ah);
            }
        }
        return new SKSize(totalW, totalH);
    }

    public override uiMeasureResult Measure(uiObject parent, IEnumerable<uiObject> objects, uiLayoutSettings layoutSettings,
                                            uiSizeConstraint availableWidth, uiSizeConstraint availableHeight)
    {
        // A null child list measures as zero.
        if (objects == null) return new uiMeasureResult(0, 0, -1);
        return new uiMeasureResult(Calculate(parent, objects, layoutSettings.Grid, 0, 0, availableWidth, availableHeight, false), -1);
    }

    public override uiMeasureResult Apply(uiObject parent, IEnumerable<uiObject> objects, uiLayoutSettings layoutSettings,
                                          float offsetX, float offsetY, float width, float height)
    {
        if (objects == null) return new uiMeasureResult(0, 0, -1);
        // Apply passes its width and height as fixed constraints, so Fit sharing and stretching
        // always take place here.
        return new uiMeasureResult(Calculate(parent, objects, layoutSettings.Grid, offsetX, offsetY,
                                             new uiSizeConstraint(width, false), new uiSizeConstraint(height, false), true), -1);
    }
}
