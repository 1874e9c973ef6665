/*
 * A thin bar placed between docked siblings that lets the user drag to resize its neighbour.
 * uiSplitterSetup is a fluent wrapper that only sets the two background colors. When a Move event
 * comes from a real input source, the splitter finds the nearest earlier sibling docked to the
 * same side. It then changes that sibling's fixed width or height by the pointer delta, clamps it
 * to the sibling's Min and Max, and requests a new layout. Painting draws a centered inset bar in
 * the hover or inactive color.
 */
using SkiaSharp;
using System;
using System.Numerics;

namespace lornerex.App.UI;

public class uiSplitterSetup : uiObjectSetupBase<uiSplitterSetup>
{
    private uiSplitter splitter;

    public uiSplitterSetup(uiSplitter splitter) : base(splitter)
    {
        this.splitter = splitter;
    }

    public uiSplitterSetup ColorBackHover(SKColor color)
    {
        splitter.ColorBackHover = color;
        return this;
    }

    public uiSplitterSetup ColorBackInactive(SKColor color)
    {
        splitter.ColorBackInactive = color;
        return this;
    }
}

[dataComponent("Splitter")]
public class uiSplitter : uiObject
{
    public uiSplitterSetup Setup { get; private set; }

    public SKColor ColorBackHover { get; set; } = SKColors.LightSkyBlue;
    public SKColor ColorBackInactive { get; set; } = SKColors.Transparent;

    public uiSplitter(string? classes = null, uiStyle? style = null) : base(classes, style)
    {
        Setup = new(this);

        // Default size is half an "h" unit in both directions.
        Setup.Size(ParseValue("0.5h"), ParseValue("0.5h"));
    }

    /// <summary>
    /// Returns the last sibling before this one, in child order, that is dock-laid-out on the given
    /// side; that is the panel this splitter resizes. Returns null when there is no parent or no
    /// such sibling.
    /// </summary>
    private uiObject? FindPrevObject(uiDock dock)
    {
        if (Parent == null)
            return null;

        uiObject? prev = null;

        Parent.Children.Lock();
        try
        {
            foreach (var child in Parent.Children.Items)
            {
                if (child == this)
                    break;

                if (child.LayoutBehavior.LayoutType == uiLayoutType.Dock &&
                    child.LayoutBehavior.Dock == dock)
                {
                    prev = child;
                }
            }
        }
        finally
        {
            // Unlock runs in finally, so the child list is released even if the walk throws.
            Parent.Children.Unlock();
        }

        return prev;
    }

    public override void Move(uiEvent_Move evt, ref bool handled)
    {
        base.Move(evt, ref handled);
        // Moves with no input source are ignored after base handling runs.
        if (evt.Source == uiInputType.None)
            return;

        if (LayoutBehavior.LayoutType != uiLayoutType.Dock)
            return;

        var dock = LayoutBehavior.Dock;
        var prev = FindPrevObject(dock);
        if (prev == null)
            return;

        if (dock == uiDock.Top || dock == uiDock.Bottom)
        {
            // Only a sibling with a Fixed size request is resized; in any other mode the event
            // returns without being marked handled.
            if (prev.Height.Request.Mode != uiSizeMode.Fixed)
                return;

            // Dragging down grows a Top-docked panel, while a Bottom-docked panel grows when
            // dragging up, so its delta is negated. Example: Bottom dock, drag from y = 300 to y =
            // 280 gives move = +20.
            var move = dock == uiDock.Top
                ? evt.EndPosition.Y - evt.StartPosition.Y
                : -(evt.EndPosition.Y - evt.StartPosition.Y);

            // Min is applied before Max, so if Min is greater than Max, the result is Max.
            float h = prev.Height.Request.Value + move;
            h = Math.Max(h, prev.Height.Request.Min);
            h = Math.Min(h, prev.Height.Request.Max);

            prev.Height.Request.Value = h;
        }
        else if (dock == uiDock.Left || dock == uiDock.Right)
        {
            if (prev.Width.Request.Mode != uiSizeMode.Fixed)
                return;

            var move = dock == uiDock.Left
                ? evt.EndPosition.X - evt.StartPosition.X
                : -(evt.EndPosition.X - evt.StartPosition.X);

            float w = prev.Width.Request.Value + move;
            w = Math.Max(w, prev.Width.Request.Min);
            w = Math.Min(w, prev.Width.Request.Max);

            prev.Width.Request.Value = w;
        }

        // Also reached for dock values other than the four edges; nothing is resized then, but the
        // event is still marked handled and layout is requested.
        handled = true;
        Invalidate_Layout();
    }

    protected override void PrePaint(SKCanvas c)
    {
        base.PrePaint(c);

        var color = IsMouseOver
            ? ColorBackHover
            : ColorBackInactive;

        // A transparent color skips drawing entirely.
        if (color != SKColors.Transparent)
        {
            var rect = GetClientRect();

            // s is a quarter of the shorter side, and inflating by -s shrinks every edge by s.
            // Example: a 6x200 client rect gives s = 1.5 and a 3x197 bar.
            var s = rect.Width < rect.Height ? rect.Width / 4 : rect.Height / 4;

            rect.Inflate(-s, -s);
            using (var paint = new SKPaint() { Color = color })
            {
                c.DrawRect(rect, paint);
            }
        }
    }
}
