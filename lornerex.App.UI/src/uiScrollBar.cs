/*
 * Implements vertical and horizontal scroll bars. They derive their geometry from the parent
 * object's scroll state and theme, turn mouse input into scroll actions on the parent, and draw a
 * thumb plus end arrows. The base class holds hover and drag state and the shared triangle
 * drawing. Each subclass splits its bar into a full rect, two arrow rects at the ends, a track
 * between them, and a thumb inside the track, sized by the view/content ratio and placed by the
 * scroll offset. Hit-testing always uses the active width, while Paint recomputes the same layout
 * with the width matching the current hover or drag state.
 */
using SkiaSharp;

namespace lornerex.App.UI;

public abstract class uiScrollBar
{
    /// <summary>
    /// Set by MouseMove from the end position of each move.
    /// </summary>
    public bool IsMouseOver { get; protected set; }
    /// <summary>
    /// Raised by MouseMove when a drag begins on the thumb. Only MouseRelease clears it.
    /// </summary>
    public bool IsDragging { get; protected set; }

    protected float hoverAnimation;

    public abstract SKRect GetFullRect(uiObject parent);
    public abstract SKRect GetArrowUpRect(uiObject parent);
    public abstract SKRect GetArrowDownRect(uiObject parent);
    public abstract SKRect GetTrackRect(uiObject parent);
    public abstract SKRect GetThumbRect(uiObject parent);

    public virtual void Animate(uiObject parent, float deltaTime)
    {
    }

    public virtual void Paint(uiObject parent, SKCanvas canvas)
    {
    }

    /// <summary>
    /// Returns true when the bar consumed the event. The base bar consumes nothing.
    /// </summary>
    public virtual bool MouseMove(uiObject parent, uiEvent_Move evt)
    {
        return false;
    }

    public virtual bool MouseClick(uiObject parent, SKPoint position)
    {
        return false;
    }

    /// <summary>
    /// Clears only the drag flag. uiEngine.CapturedControl is not touched here.
    /// </summary>
    public virtual void MouseRelease()
    {
        IsDragging = false;
    }

    /// <summary>
    /// Draws a filled triangle centered in the rect whose half-size w is 30% of the rect's shorter
    /// side. For a 12x20 rect w is 3.6, so the tip sits 3.6 above center and the base 3.6 below,
    /// 7.2 wide. A new paint and path are created and disposed on every call.
    /// </summary>
    protected void DrawArrowUp(SKCanvas canvas, SKRect rect, SKColor color)
    {
        using var paint = new SKPaint { IsAntialias = true, Color = color, Style = SKPaintStyle.Fill };
        using var path = new SKPath();

        var cx = rect.MidX;
        var cy = rect.MidY;
        var w = Math.Min(rect.Width, rect.Height) * 0.3f;

        path.MoveTo(cx, cy - w);
        path.LineTo(cx + w, cy + w);
        path.LineTo(cx - w, cy + w);
        path.Close();

        canvas.DrawPath(path, paint);
    }

    /// <summary>
    /// Same triangle size as the up arrow, with the tip below center.
    /// </summary>
    protected void DrawArrowDown(SKCanvas canvas, SKRect rect, SKColor color)
    {
        using var paint = new SKPaint { IsAntialias = true, Color = color, Style = SKPaintStyle.Fill };
        using var path = new SKPath();

        var cx = rect.MidX;
        var cy = rect.MidY;
        var w = Math.Min(rect.Width, rect.Height) * 0.3f;

        path.MoveTo(cx, cy + w);
        path.LineTo(cx + w, cy - w);
        path.LineTo(cx - w, cy - w);
        path.Close();

        canvas.DrawPath(path, paint);
    }

    /// <summary>
    /// Same size, with the tip left of center and the base on the right.
    /// </summary>
    protected void DrawArrowLeft(SKCanvas canvas, SKRect rect, SKColor color)
    {
        using var paint = new SKPaint { IsAntialias = true, Color = color, Style = SKPaintStyle.Fill };
        using var path = new SKPath();

        var cx = rect.MidX;
        var cy = rect.MidY;
        var w = Math.Min(rect.Width, rect.Height) * 0.3f;

        path.MoveTo(cx - w, cy);
        path.LineTo(cx + w, cy - w);
        path.LineTo(cx + w, cy + w);
        path.Close();

        canvas.DrawPath(path, paint);
    }

    /// <summary>
    /// Same size, with the tip right of center.
    /// </summary>
    protected void DrawArrowRight(SKCanvas canvas, SKRect rect, SKColor color)
    {
        using var paint = new SKPaint { IsAntialias = true, Color = color, Style = SKPaintStyle.Fill };
        using var path = new SKPath();

        var cx = rect.MidX;
        var cy = rect.MidY;
        var w = Math.Min(rect.Width, rect.Height) * 0.3f;

        path.MoveTo(cx + w, cy);
        path.LineTo(cx - w, cy - w);
        path.LineTo(cx - w, cy + w);
        path.Close();

        canvas.DrawPath(path, paint);
    }
}

public class uiVScrollBar : uiScrollBar
{
    /// <summary>
    /// Insets the parent's bar area by the margin and pins the bar to the right edge at the active
    /// width. When a horizontal bar is also needed, the bottom is raised by that bar's width plus
    /// the margin so the two don't overlap. Example: bar area from 0 to 300 tall, margin 2, width
    /// 10, with a horizontal bar, gives top 2 and bottom 298 − 12 = 286.
    /// </summary>
    public override SKRect GetFullRect(uiObject parent)
    {
        var theme = parent.Theme;
        var fullRect = parent.ScrollVBarRect;
        var width = parent.ParseValue(theme.ScrollBarWidthActive);
        var margin = parent.ParseValue(theme.ScrollBarMargin);
        var right = fullRect.Right - margin;
        var left = right - width;
        var top = fullRect.Top + margin;
        var bottom = fullRect.Bottom - margin;
        if (parent.NeedsHScroll)
        {
            var horzWidth = parent.ParseValue(theme.ScrollBarWidthActive);
            bottom -= horzWidth + margin;
        }

        return new SKRect(left, top, right, bottom);
    }

    public override SKRect GetArrowUpRect(uiObject parent)
    {
        var theme = parent.Theme;
        var rect = GetFullRect(parent);
        var s = parent.ParseValue(theme.ScrollBarArrowSize);
        // The arrow takes the first s units from the top of the full rect.
        return new SKRect(rect.Left, rect.Top, rect.Right, rect.Top + s);
    }

    public override SKRect GetArrowDownRect(uiObject parent)
    {
        var theme = parent.Theme;
        var rect = GetFullRect(parent);
        var s = parent.ParseValue(theme.ScrollBarArrowSize);
        return new SKRect(rect.Left, rect.Bottom - s, rect.Right, rect.Bottom);
    }

    public override SKRect GetTrackRect(uiObject parent)
    {
        var theme = parent.Theme;
        var rect = GetFullRect(parent);
        var s = parent.ParseValue(theme.ScrollBarArrowSize);
        // The track is the full rect minus both arrow lengths.
        return new SKRect(rect.Left, rect.Top + s, rect.Right, rect.Bottom - s);
    }

    /// <summary>
    /// The thumb length is the track length times view/content, but never below minThumb. The
    /// offset range 0..content−view maps linearly onto 0..track−thumb. Example: track 200, content
    /// 1000 and view 250 give a thumb of 50. Offset 375 of a maximum of 750 gives ratio 0.5, so the
    /// thumb starts 0.5 × 150 = 75 below the track top. When the content fits, maxOffset ≤ 0 and
    /// the thumb stays at the top.
    /// </summary>
    public override SKRect GetThumbRect(uiObject parent)
    {
        var theme = parent.Theme;
        var track = GetTrackRect(parent);
        var minThumb = parent.ParseValue(theme.ScrollBarMinThumb);

        var trackSize = track.Height;

        var contentSize = parent.ScrollContentHeight;
        var viewSize = parent.ScrollViewHeight;
        var offset = parent.ScrollOffsetY;

        var ratio = viewSize / contentSize;
        var thumbSize = Math.Max(trackSize * ratio, minThumb);

        var maxOffset = contentSize - viewSize;
        var maxThumbMove = trackSize - thumbSize;

        var thumbStart = track.Top;
        if (maxOffset > 0)
        {
            // Clamping keeps the thumb inside the track even when the offset is outside its range.
            var scrollRatio = Math.Clamp(offset / maxOffset, 0f, 1f);
            thumbStart = track.Top + scrollRatio * maxThumbMove;
        }

        return new SKRect(track.Left, thumbStart, track.Right, thumbStart + thumbSize);
    }

    public override bool MouseMove(uiObject parent, uiEvent_Move evt)
    {
        var fullRect = GetFullRect(parent);
        // Hover is refreshed on every move, pressed or not.
        IsMouseOver = fullRect.Contains(evt.EndPosition);

        // Only a move whose Source is not the default value can start or continue a drag.
        if (evt.Source != default)
        {
            var track = GetTrackRect(parent);
            var thumb = GetThumbRect(parent);

            // A drag starts only if the move began on the thumb. The parent then becomes the
            // captured control.
            if (!IsDragging && thumb.Contains(evt.StartPosition))
            {
                IsDragging = true;
                uiEngine.CapturedControl = parent;
            }

            if (IsDragging)
            {
                // Converts the pointer delta into a content offset delta by the ratio
                // maxOffset/maxThumbMove. With the numbers above (750/150 = 5), a 10-pixel drag
                // scrolls 50 units.
                var deltaY = evt.EndPosition.Y - evt.StartPosition.Y;

                var contentSize = parent.ScrollContentHeight;
                var viewSize = parent.ScrollViewHeight;
                var maxOffset = contentSize - viewSize;
                var maxThumbMove = track.Height - thumb.Height;

                // Skipped when the thumb fills the track or the content fits, which would
                // otherwise divide by zero or give a negative factor. The event is still reported
                // as handled while dragging.
                if (maxThumbMove > 0 && maxOffset > 0)
                {
                    var offsetDeltaY = deltaY * (maxOffset / (float)maxThumbMove);
                    // The last argument is false for the vertical bar and true for the horizontal
                    // one.
                    parent.OnScrollAction(uiScrollAction.ThumbDrag, offsetDeltaY, false);
                }

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Tests the up arrow, then the down arrow, then the track. Steps use the theme step size,
    /// negated for upward movement. A track click above the thumb pages up and one below pages
    /// down, by view height × the page multiplier. A click on the thumb itself or outside the bar
    /// returns false.
    /// </summary>
    public override bool MouseClick(uiObject parent, SKPoint position)
    {
        var theme = parent.Theme;
        var arrowUp = GetArrowUpRect(parent);
        if (arrowUp.Contains(position))
        {
            parent.OnScrollAction(uiScrollAction.StepUp, -theme.ScrollBarStepSize, false);
            return true;
        }

        var arrowDown = GetArrowDownRect(parent);
        if (arrowDown.Contains(position))
        {
            parent.OnScrollAction(uiScrollAction.StepDown, theme.ScrollBarStepSize, false);
            return true;
        }

        var track = GetTrackRect(parent);
        if (track.Contains(position))
        {
            var thumb = GetThumbRect(parent);
            var pageHeight = parent.ScrollViewHeight * theme.ScrollBarPageMultiplier;

            if (position.Y < thumb.Top)
            {
                parent.OnScrollAction(uiScrollAction.PageUp, -pageHeight, false);
                return true;
            }

            if (position.Y > thumb.Bottom)
            {
                parent.OnScrollAction(uiScrollAction.PageDown, pageHeight, false);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Recomputes the geometry here instead of calling GetThumbRect, because the bar width depends
    /// on hover and drag state, while the Get methods always use the active width. Only the thumb
    /// is filled, and the arrows are drawn only when hovered or dragging. The paint named
    /// trackPaint colors the thumb, and a radius of half the width rounds its ends.
    /// </summary>
    public override void Paint(uiObject parent, SKCanvas canvas)
    {
        var theme = parent.Theme;

        var showFull = IsMouseOver || IsDragging;
        var width = parent.ParseValue(showFull ? theme.ScrollBarWidthActive : theme.ScrollBarWidthInactive);
        var margin = parent.ParseValue(theme.ScrollBarMargin);
        var arrowSize = parent.ParseValue(theme.ScrollBarArrowSize);

        var fullRect = parent.ScrollVBarRect;
        var right = fullRect.Right - margin;
        var left = right - width;
        var top = fullRect.Top + margin;
        var bottom = fullRect.Bottom - margin;
        if (parent.NeedsHScroll)
        {
            // Space kept for the horizontal bar follows the same active or inactive choice as this
            // bar.
            var horzWidth = parent.ParseValue(showFull ? theme.ScrollBarWidthActive : theme.ScrollBarWidthInactive);
            bottom -= horzWidth + margin;
        }

        var arrowUpRect = new SKRect(left, top, right, top + arrowSize);
        var arrowDownRect = new SKRect(left, bottom - arrowSize, right, bottom);
        var trackTop = top + arrowSize;
        var trackBottom = bottom - arrowSize;

        var contentSize = parent.ScrollContentHeight;
        var viewSize = parent.ScrollViewHeight;
        var offset = parent.ScrollOffsetY;

        var trackHeight = trackBottom - trackTop;
        var minThumb = parent.ParseValue(theme.ScrollBarMinThumb);

        var ratio = viewSize / contentSize;
        var thumbSize = Math.Max(trackHeight * ratio, minThumb);

        var maxOffset = contentSize - viewSize;
        var maxThumbMove = trackHeight - thumbSize;

        var thumbStart = trackTop;
        if (maxOffset > 0)
        {
            var scrollRatio = Math.Clamp(offset / maxOffset, 0f, 1f);
            thumbStart = trackTop + scrollRatio * maxThumbMove;
        }

        var thumbRect = new SKRect(left, thumbStart, right, thumbStart + thumbSize);

        if (showFull)
        {
            DrawArrowUp(canvas, arrowUpRect, theme.ScrollBarArrowColor);
            DrawArrowDown(canvas, arrowDownRect, theme.ScrollBarArrowColor);
        }

        using var trackPaint = new SKPaint
        {
            IsAntialias = true,
            Color = showFull ? theme.ScrollBarThumbActive : theme.ScrollBarThumbInactive
        };
        canvas.DrawRoundRect(thumbRect, width / 2, width / 2, trackPaint);
    }
}

/// <summary>
/// Mirrors the vertical bar with the axes swapped. The "up" and "down" arrow rects are the left and
/// right ends, and scroll actions pass true as their last argument.
/// </summary>
public class uiHScrollBar : uiScrollBar
{
    /// <summary>
    /// Pins the bar to the bottom edge at the active height. When a vertical bar is also needed,
    /// the right end is shortened by that bar's width plus the margin.
    /// </summary>
    public override SKRect GetFullRect(uiObject parent)
    {
        var theme = parent.Theme;
        var fullRect = parent.ScrollHBarRect;
        var height = parent.ParseValue(theme.ScrollBarWidthActive);
        var margin = parent.ParseValue(theme.ScrollBarMargin);
        var bottom = fullRect.Bottom - margin;
        var top = bottom - height;
        var left = fullRect.Left + margin;
        var right = fullRect.Right - margin;
        if (parent.NeedsVScroll)
        {
            var vertWidth = parent.ParseValue(theme.ScrollBarWidthActive);
            right -= vertWidth + margin;
        }

        return new SKRect(left, top, right, bottom);
    }

    public override SKRect GetArrowUpRect(uiObject parent)
    {
        var theme = parent.Theme;
        var rect = GetFullRect(parent);
        var s = parent.ParseValue(theme.ScrollBarArrowSize);
        return new SKRect(rect.Left, rect.Top, rect.Left + s, rect.Bottom);
    }

    public override SKRect GetArrowDownRect(uiObject parent)
    {
        var theme = parent.Theme;
        var rect = GetFullRect(parent);
        var s = parent.ParseValue(theme.ScrollBarArrowSize);
        return new SKRect(rect.Right - s, rect.Top, rect.Right, rect.Bottom);
    }

    public override SKRect GetTrackRect(uiObject parent)
    {
        var theme = parent.Theme;
        var rect = GetFullRect(parent);
        var s = parent.ParseValue(theme.ScrollBarArrowSize);
        return new SKRect(rect.Left + s, rect.Top, rect.Right - s, rect.Bottom);
    }

    /// <summary>
    /// Same sizing and mapping as the vertical thumb, along the track width using the horizontal
    /// content, view and offset.
    /// </summary>
    public override SKRect GetThumbRect(uiObject parent)
    {
        var theme = parent.Theme;
        var track = GetTrackRect(parent);
        var minThumb = parent.ParseValue(theme.ScrollBarMinThumb);

        var trackSize = track.Width;

        var contentSize = parent.ScrollContentWidth;
        var viewSize = parent.ScrollViewWidth;
        var offset = parent.ScrollOffsetX;

        var ratio = viewSize / contentSize;
        var thumbSize = Math.Max(trackSize * ratio, minThumb);

        var maxOffset = contentSize - viewSize;
        var maxThumbMove = trackSize - thumbSize;

        var thumbStart = track.Left;
        if (maxOffset > 0)
        {
            var scrollRatio = Math.Clamp(offset / maxOffset, 0f, 1f);
            thumbStart = track.Left + scrollRatio * maxThumbMove;
        }

        return new SKRect(thumbStart, track.Top, thumbStart + thumbSize, track.Bottom);
    }

    /// <summary>
    /// Same drag rules as the vertical bar, using the X delta between the move's start and end
    /// positions.
    /// </summary>
    public override bool MouseMove(uiObject parent, uiEvent_Move evt)
    {
        var fullRect = GetFullRect(parent);
        IsMouseOver = fullRect.Contains(evt.EndPosition);

        if (evt.Source != default)
        {
            var track = GetTrackRect(parent);
            var thumb = GetThumbRect(parent);

            if (!IsDragging && thumb.Contains(evt.StartPosition))
            {
                IsDragging = true;
                uiEngine.CapturedControl = parent;
            }

            if (IsDragging)
            {
                var deltaX = evt.EndPosition.X - evt.StartPosition.X;

                var contentSize = parent.ScrollContentWidth;
                var viewSize = parent.ScrollViewWidth;
                var maxOffset = contentSize - viewSize;
                var maxThumbMove = track.Width - thumb.Width;

                if (maxThumbMove > 0 && maxOffset > 0)
                {
                    var offsetDeltaX = deltaX * (maxOffset / (float)maxThumbMove);
                    parent.OnScrollAction(uiScrollAction.ThumbDrag, offsetDeltaX, true);
                }

                return true;
            }
        }

        return false;
    }

    public override bool MouseClick(uiObject parent, SKPoint position)
    {
        var theme = parent.Theme;
        // The left arrow uses GetArrowUpRect and issues StepUp. The right arrow uses
        // GetArrowDownRect and issues StepDown.
        var arrowLeft = GetArrowUpRect(parent);
        if (arrowLeft.Contains(position))
        {
            parent.OnScrollAction(uiScrollAction.StepUp, -theme.ScrollBarStepSize, true);
            return true;
        }

        var arrowRight = GetArrowDownRect(parent);
        if (arrowRight.Contains(position))
        {
            parent.OnScrollAction(uiScrollAction.StepDown, theme.ScrollBarStepSize, true);
            return true;
        }

        var track = GetTrackRect(parent);
        if (track.Contains(position))
        {
            var thumb = GetThumbRect(parent);
            // A page is the view width times the theme multiplier. A click left of the thumb pages
            // back and one right of it pages forward.
            var pageWidth = parent.ScrollViewWidth * theme.ScrollBarPageMultiplier;

            if (position.X < thumb.Left)
            {
                parent.OnScrollAction(uiScrollAction.PageUp, -pageWidth, true);
                return true;
            }

            if (position.X > thumb.Right)
            {
                parent.OnScrollAction(uiScrollAction.PageDown, pageWidth, true);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Horizontal counterpart of the vertical Paint. The hover-dependent height also sets the
    /// corner radius.
    /// </summary>
    public override void Paint(uiObject parent, SKCanvas canvas)
    {
        var theme = parent.Theme;

        var showFull = IsMouseOver || IsDragging;
        var height = parent.ParseValue(showFull ? theme.ScrollBarWidthActive : theme.ScrollBarWidthInactive);
        var margin = parent.ParseValue(theme.ScrollBarMargin);
        var arrowSize = parent.ParseValue(theme.ScrollBarArrowSize);

        var fullRect = parent.ScrollHBarRect;
        var bottom = fullRect.Bottom - margin;
        var top = bottom - height;
        var left = fullRect.Left + margin;
        var right = fullRect.Right - margin;
        if (parent.NeedsVScroll)
        {
            // Space kept for the vertical bar follows the same active or inactive choice.
            var vertWidth = parent.ParseValue(showFull ? theme.ScrollBarWidthActive : theme.ScrollBarWidthInactive);
            right -= vertWidth + margin;
        }

        var arrowLeftRect = new SKRect(left, top, left + arrowSize, bottom);
        var arrowRightRect = new SKRect(right - arrowSize, top, right, bottom);
        var trackLeft = left + arrowSize;
        var trackRight = right - arrowSize;

        var contentSize = parent.ScrollContentWidth;
        var viewSize = parent.ScrollViewWidth;
        var offset = parent.ScrollOffsetX;

        var trackWidth = trackRight - trackLeft;
        var minThumb = parent.ParseValue(theme.ScrollBarMinThumb);

        var ratio = viewSize / contentSize;
        var thumbSize = Math.Max(trackWidth * ratio, minThumb);

        var maxOffset = contentSize - viewSize;
        var maxThumbMove = trackWidth - thumbSize;

        var thumbStart = trackLeft;
        if (maxOffset > 0)
        {
            var scrollRatio = Math.Clamp(offset / maxOffset, 0f, 1f);
            thumbStart = trackLeft + scrollRatio * maxThumbMove;
        }

        var thumbRect = new SKRect(thumbStart, top, thumbStart + thumbSize, bottom);

        if (showFull)
        {
            DrawArrowLeft(canvas, arrowLeftRect, theme.ScrollBarArrowColor);
            DrawArrowRight(canvas, arrowRightRect, theme.ScrollBarArrowColor);
        }

        using var trackPaint = new SKPaint
        {
            IsAntialias = true,
            Color = showFull ? theme.ScrollBarThumbActive : theme.ScrollBarThumbInactive
        };
        canvas.DrawRoundRect(thumbRect, height / 2, height / 2, trackPaint);
    }
}
