/*
 * Flows visible children left to right into lines and stacks the lines top to bottom. Lines builds
 * them by measuring each child at the full client width. A line breaks when an item would overflow
 * and wrapping is on, when an item has LineStart, or after an item with LineEnd. On Apply,
 * Calculate widens HAlign.Stretch items to fill their line, re-measures heights, shares spare
 * height among VAlign.Stretch lines, and places each line with horizontal and per-item vertical or
 * baseline alignment. Measure stops after building the lines and reports the widest line and the
 * total height.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SkiaSharp; 

namespace lornerex.App.UI;

class uiLayoutManager_Flow : uiLayoutManager
{
    /// <summary>
    /// Wraps one child together with the width, height and baseline it will be placed with;
    /// stretching can change these before placement.
    /// </summary>
    class LineItem
    {        
        public LineItem(uiObject obj)
        {
            Native = obj;
        }

        /// <summary>
        /// Measures at the full line width with automatic height and keeps only the width and
        /// baseline; this width is what line breaking uses.
        /// </summary>
        public void UpdateWidth(float lineWidth)
        {
            uiMeasureResult rc = Native.Measure(new uiSizeConstraint(lineWidth, false), uiSizeConstraint.AutoSize);

            Width = rc.Width;
            BaselineOffset = rc.BaselineOffset;
        }

        /// <summary>
        /// Re-measures at the item's current, possibly stretched width, so content whose height
        /// depends on width gets its final height.
        /// </summary>
        public void UpdateHeight()
        {
            uiMeasureResult rc = Native.Measure(new uiSizeConstraint(Width, false), uiSizeConstraint.AutoSize);

            Height = rc.Height;
            BaselineOffset = rc.BaselineOffset;
        }

        public uiObject Native { get; }
        public float Width { get; set; }
        public float Height { get; set; }
        /// <summary>
        /// -1 means no baseline; Line.Place ignores negative offsets.
        /// </summary>
        public float BaselineOffset { get; set; } = -1;
    }

    class Line
    {
        public Line(float itemSpacing, float maxWidth)
        {
            Spacing = itemSpacing;
            MaxWidth = maxWidth;
        }

        public List<LineItem> Items { get; } = new List<LineItem>();

        public float Width { get; private set; }
        public float Height { get; private set; }

        public float Spacing { get; }
        public float MaxWidth { get; }

        public bool IsHStretch { get; private set; } = false;
        public bool IsVStretch { get; private set; } = false;

        public uiAlign Align { get; private set; } = uiAlign.Start;

        public bool IsEmpty { get { return Items.Count <= 0; } }

        /// <summary>
        /// The first item always fits, even when wider than MaxWidth, so a line is never empty.
        /// Later items may exceed MaxWidth by MaxWidth/10000 to absorb float rounding. With
        /// MaxWidth 500, Width 300 and Spacing 10, an item 190.03 wide overshoots by 0.03, which is
        /// within 0.05, so it fits.
        /// </summary>
        public bool CanAddItem(LineItem i)
        {
            if (Items.Count <= 0)
                return true;

            float epsilon = MaxWidth / 10000;

            return Width + Spacing + i.Width - MaxWidth <= epsilon;
        }

        /// <summary>
        /// Spacing is added only between items. End and Center items set the line's Align, with the
        /// later one winning; Start and Stretch items leave it unchanged.
        /// </summary>
        public void AddItem(LineItem i)
        {
            if (Items.Count > 0)
                Width += Spacing;

            Width += i.Width;

            if (i.Native.LayoutBehavior.HAlign == uiAlign.Stretch)
                IsHStretch = true;

            if (i.Native.LayoutBehavior.HAlign == uiAlign.End)
                Align = uiAlign.End;

            if (i.Native.LayoutBehavior.HAlign == uiAlign.Center)
                Align = uiAlign.Center;

            if (i.Native.LayoutBehavior.VAlign == uiAlign.Stretch)
                IsVStretch = true;

            Items.Add(i);
        }

        /// <summary>
        /// Gives the spare width to Stretch items in equal shares. An item already wider than the
        /// share is dropped, keeps its width, and the share is recomputed from the rest. Example:
        /// maxWidth 300 and a 250-wide line with Stretch items 200 and 20 plus a fixed 30. The
        /// share is (50+200+20)/2 = 135, so 200 is dropped. The next share is 50+20 = 70, so 20
        /// becomes 70 and the line fills 300.
        /// </summary>
        public void HStretch(float maxWidth)
        {
            if (!IsHStretch)
                return;

            float extraSpace = maxWidth - Width;

            if (extraSpace <= 0)
                return;

            List<LineItem> stretchedItems = new List<LineItem>();
            foreach (LineItem i in Items)
            {
                if (i.Native.LayoutBehavior.HAlign == uiAlign.Stretch)
                    stretchedItems.Add(i);
            }

            bool isDone = false;
            while (!isDone && stretchedItems.Count > 0)
            {
                // What the remaining items split is the spare width plus their own current widths.
                float unusedWidth = extraSpace;

                foreach (LineItem i in stretchedItems)
                {
                    unusedWidth += i.Width;
                }

                float maxItemWidth = unusedWidth / stretchedItems.Count;

                LineItem widestItem = null;
                float maxWidthValue = -1;

                foreach (LineItem i in stretchedItems)
                {
                    if (i.Width > maxWidthValue)
                    {
                        widestItem = i;
                        maxWidthValue = i.Width;
                    }
                }

                if (widestItem != null && widestItem.Width > maxItemWidth)
                {
                    stretchedItems.Remove(widestItem);
                }
                else
                {
                    foreach (LineItem i in stretchedItems)
                    {
                        i.Width = maxItemWidth;
                    }

                    isDone = true;
                }
            }

            Width = maxWidth;
        }

        /// <summary>
        /// Must run after HStretch so items are re-measured at their stretched widths; it also
        /// replaces any heights VStretch set.
        /// </summary>
        public void UpdateHeight()
        {
            Height = 0;

            foreach (LineItem i in Items)
            {
                i.UpdateHeight();

                if (i.Height > Height)
                    Height = i.Height;
            }
        }

        /// <summary>
        /// Stretch items take the full new height; the others keep their height and are aligned
        /// within it by Place.
        /// </summary>
        public void VStretch(float newHeight)
        {
            if (!IsVStretch)
                return;

            if (Height < newHeight)
                Height = newHeight;

            foreach (LineItem i in Items)
            {
                if (i.Native.LayoutBehavior.VAlign == uiAlign.Stretch)
                    i.Height = newHeight;
            }
        }

        /// <summary>
        /// Shifts the whole line within clientWidth for Center or End alignment, then places items
        /// left to right with Spacing between them.
        /// </summary>
        public void Place(float x, float y, float clientWidth)
        {
            if (Align == uiAlign.Center)
                x += (clientWidth - Width) / 2;

            if (Align == uiAlign.End)
                x += clientWidth - Width;

            // The largest baseline among BaselineOrCenter items that report one becomes the shared
            // baseline, measured from the line top.
            float maxBaselineOffset = -1;

            foreach (LineItem i in Items)
            {
                if (
                    i.Native.LayoutBehavior.VAlign == uiAlign.BaselineOrCenter &&
                    i.BaselineOffset >= 0 && 
                    i.BaselineOffset > maxBaselineOffset)
                {
                    maxBaselineOffset = i.BaselineOffset;
                }
            }

            foreach (LineItem i in Items)
            {
                float deltaY = 0;

                uiAlign align = i.Native.LayoutBehavior.VAlign;

                // Items with a baseline move so the baselines meet; with baselines 12 and 16, the
                // first moves down 4. A BaselineOrCenter item without a baseline is centred on the
                // shared baseline, or centred in the line when no item has one. Start and Stretch
                // items stay at the top.
                if (align == uiAlign.BaselineOrCenter)
                {
                    if (maxBaselineOffset >= 0 && i.BaselineOffset >= 0)
                    {
                        deltaY = maxBaselineOffset - i.BaselineOffset;
                    }
                    else if (maxBaselineOffset >= 0)
                    {
                        deltaY = maxBaselineOffset - i.Height / 2;
                    }
                    else
                    {
                        deltaY = (Height - i.Height) / 2;
                    }
                }
                else if (align == uiAlign.Center)
                {
                    deltaY = (Height - i.Height) / 2;
                }
                else if (align == uiAlign.End)
                {
                    deltaY = Height - i.Height;
                }

                i.Native.Place(x, y + deltaY, i.Width, i.Height);
                x += i.Width + Spacing;
            }
        }
    }

    /// <summary>
    /// Groups items into lines and keeps the total size. Width is the widest line, and Height is
    /// the sum of line heights plus lineSpacing between lines.
    /// </summary>
    class Lines
    {
        public Lines(
            IEnumerable<uiObject> objects,
            float lineSpacing,
            float itemSpacing,
            float maxWidth,
            bool wrap = true)
        {
            Items = new List<Line>();

            Width = 0;
            Height = 0;

            Line currentLine = new Line(itemSpacing, maxWidth);
            // lineEnded carries a break request on to the next item, which is how LineEnd on one
            // item starts a new line before the following one.
            bool lineEnded = false;

            foreach (uiObject o in objects)
            {
                if (!o.IsVisible)
                    continue;

                LineItem currentLineItem = new LineItem(o);
                currentLineItem.UpdateWidth(maxWidth);

                // With wrap off, only LineStart and LineEnd break lines.
                if (wrap && !currentLine.CanAddItem(currentLineItem))
                {
                    lineEnded = true;
                }

                // LineStart on the first item of a line adds no break, so no empty line is stored.
                if (currentLineItem.Native.LayoutBehavior.Flow.LineStart && !currentLine.IsEmpty)
                {
                    lineEnded = true;
                }

                if (lineEnded)
                { 
                    // The finished line is stored and the current item opens the next one.
                    Items.Add(currentLine);
                    if (currentLine.IsHStretch)
                        IsHStretch = true;

                    if (currentLine.IsVStretch)
                        IsVStretch = true;

                    currentLine = new Line(itemSpacing, maxWidth);
                    currentLine.AddItem(currentLineItem);

                    lineEnded = false;
                }
                else
                {
                    currentLine.AddItem(currentLineItem);
                }

                if (currentLineItem.Native.LayoutBehavior.Flow.LineEnd)
                {
                    lineEnded = true;
                }
            }

            // The last line is kept only if it is non-empty, which fails only when no item was
            // visible.
            if (!currentLine.IsEmpty)
            {
                Items.Add(currentLine);
                if (currentLine.IsHStretch)
                    IsHStretch = true;

                if (currentLine.IsVStretch)
                    IsVStretch = true;
            }

            Width = 0;
            Height = (Items.Count < 2) ? 0 : ((Items.Count - 1) * lineSpacing);

            foreach (Line l in Items)
            {
                if (l.Width > Width)
                    Width = l.Width;

                l.UpdateHeight();
                Height += l.Height;
            }
        }

        public float Width { get; set; }
        public float Height { get; set; }

        public List<Line> Items { get; }

        public bool IsHStretch { get; }
        public bool IsVStretch { get; }

        public void VStretch(float maxHeight)
        {
            if (!IsVStretch)
                return;

            float spaceDelta = maxHeight - Height;
            if (spaceDelta <= 0)
                return;

            float numVStretchedLines = 0;

            foreach (Line l in Items)
            {
                if (l.IsVStretch)
                    numVStretchedLines++;
            }

            if (numVStretchedLines > 0)
            {
                float deltaHeight = spaceDelta / numVStretchedLines;

                foreach (Line l in Items)
                {
                    if (l.IsVStretch)
                        l.VStretch(l.Height + deltaHeight);
                }

                Height = maxHeight;
            }
        }

        /// <summary>
        /// Stretches every line to maxWidth, then recomputes Width and Height from scratch, because
        /// re-measuring at new widths can change line heights.
        /// </summary>
        public void HStretch(float maxWidth, float lineSpacing)
        {
            Width = 0;
            Height = (Items.Count < 2) ? 0 : ((Items.Count - 1) * lineSpacing);

            foreach (Line l in Items)
            {
                l.HStretch(maxWidth);

                if (l.Width > Width)
                    Width = l.Width;

                l.UpdateHeight();
                Height += l.Height;
            }
        }

        public void Place(float x, float y, float lineSpacing, float clientWidth)
        {
            foreach (Line l in Items)
            {
                l.Place(x, y, clientWidth);
                y += l.Height + lineSpacing;
            }
        }
    }

    /// <summary>
    /// Placement must run HStretch, then VStretch, then Place. HStretch re-measures heights, which
    /// would undo a VStretch done first.
    /// </summary>
    static SKRect Calculate(
        IEnumerable<uiObject> objects,
        float hSpacing, 
        float vSpacing, 
        float offsetX, 
        float offsetY, 
        float clientWidth, 
        float clientHeight, 
        bool placeItems,
        bool wrap = true)
    {
        SKRect result = new SKRect();

        Lines lines = new Lines(objects, vSpacing, hSpacing, clientWidth, wrap);

        // --- stretch the items's height and position them ---
        if (placeItems)
        {
            lines.HStretch(clientWidth, vSpacing);
            lines.VStretch(clientHeight);
            lines.Place(offsetX, offsetY, vSpacing, clientWidth);
        }

        // The rectangle carries only a size at the origin; after placement it reflects the
        // stretched lines.
        result.Right = lines.Width;
        result.Bottom = lines.Height;

        return result;
    }

    public override uiMeasureResult Measure(
        uiObject parent,
        IEnumerable<uiObject> objects,
        uiLayoutSettings layoutSettings,
        uiSizeConstraint availableWidth,
        uiSizeConstraint availableHeight)
    {
        if (objects == null || !objects.Any())
        {
            return new uiMeasureResult(0, 0, -1);
        }

        // An Auto width becomes float.MaxValue, so items are measured unconstrained and width
        // never forces a wrap; only LineStart and LineEnd break lines. The height is used only
        // when items are placed.
        float width = availableWidth.Value;

        if (availableWidth.Auto)
            width = float.MaxValue;

        SKRect rc = Calculate(
            objects, 
            parent.HSpacing, 
            parent.VSpacing, 
            0f, 
            0f, 
            width, 
            availableHeight.Value, 
            false,
            parent.LayoutBehavior.Flow.Wrap);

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

        // Uses the container's own Flow.Wrap setting, and the given width serves for breaking,
        // stretching and aligning lines.
        SKRect rc = Calculate(
            objects, 
            parent.HSpacing, 
            parent.VSpacing, 
            offsetX, 
            offsetY, 
            width, 
            height, 
            true,
            parent.LayoutBehavior.Flow.Wrap);

        return new uiMeasureResult(rc.Width, rc.Height, -1);
    }
}
