/*
 * A toggle switch built on uiTile. A click flips IsChecked, which raises OnCheckedChanged and
 * starts the thumb's slide animation. The animation uses no timer: each PrePaint moves
 * animationPosition 15% closer to its 0 or 1 target and invalidates again until it is within 0.01.
 * Track and thumb sizes come from theme values and are centered in the padding rectangle. The
 * track color blends from the off color to the on color by the same position unless the switch is
 * invalid or disabled. PrePaint stores the thumb geometry so that PostPaint can draw a focus dot
 * on the thumb.
 */
using lornerex.App.Reflection;
using SkiaSharp;
using System;
using static lornerex.App.UI.uiTile;

namespace lornerex.App.UI;

public class uiSwitchSetup : uiTileSetup<uiSwitchSetup>
{
    private uiSwitch sw;

    public uiSwitchSetup(uiSwitch sw) : base(sw)
    {
        this.sw = sw;
    }

    /// <summary>
    /// Lets a fluent Setup chain be assigned directly to a uiSwitch variable.
    /// </summary>
    public static implicit operator uiSwitch(uiSwitchSetup s) => s.sw;

    public uiSwitchSetup Checked(bool value = true)
    {
        sw.IsChecked = value;
        return this;
    }

    public uiSwitchSetup OnChanged(Action<uiSwitch> handler)
    {
        // Each call adds another handler; earlier handlers stay attached.
        sw.OnCheckedChanged += handler;
        return this;
    }
}

[dataComponent("Switch")]
public class uiSwitch : uiTile
{
    private bool isChecked = false;
    private bool isValid = true;

    private const float ANIMATION_STEP = 0.15f;
    private float animationPosition = 0f;
    private bool animationRunning = false;

    private float lastThumbCX = 0f;
    private float lastThumbCY = 0f;
    private float lastThumbRadius = 0f;

    public uiSwitch(string? classes = null, uiStyle? style = null) : base(classes, style)
    {
        Setup = new(this);

        // Every tile background state and the border are transparent, leaving the painted track
        // and thumb as the visible parts.
        Setup
            .Width("2h")
            .Height("1h")
            .Padding(0f)
            .ColorNormalBack(SKColors.Transparent)
            .ColorHoverBack(SKColors.Transparent)
            .ColorPressedBack(SKColors.Transparent)
            .ColorDisabledBack(SKColors.Transparent)
            .Border(SKColors.Transparent, 0f, left: true, top: true, right: true, bottom: true);

        Style.Apply(this, classes);
    }

    public uiSwitchSetup Setup { get; private set; }

    [dataProperty("IsChecked")]
    public bool IsChecked
    {
        get
        {
            return isChecked;
        }

        set
        {
            // Assigning the current value does nothing: no animation starts and no event is
            // raised. The event fires at once, before the slide has finished.
            if (isChecked != value)
            {
                isChecked = value;
                StartAnimation();
                OnCheckedChanged?.Invoke(this);
            }
        }
    }

    public event Action<uiSwitch>? OnCheckedChanged;

    public bool IsValid
    {
        get
        {
            return isValid;
        }

        set
        {
            // A false value paints the track in the invalid color, which takes precedence over the
            // disabled color.
            if (isValid != value)
            {
                isValid = value;
                Invalidate(0, false, false);
            }
        }
    }

    private void StartAnimation()
    {
        animationRunning = true;
        Invalidate(0, false, false);
    }

    /// <summary>
    /// Moves the position toward its target by closing 15% of the remaining gap per call, and snaps
    /// to the target once the gap is below 0.01. Example from 0 to 1: 0.15, 0.2775, 0.386 and so
    /// on; 0.85^n drops below 0.01 after 29 calls. Returns false once the animation has finished.
    /// </summary>
    private bool UpdateAnimation()
    {
        var target = isChecked ? 1f : 0f;
        if (Math.Abs(animationPosition - target) < 0.01f)
        {
            animationPosition = target;
            animationRunning = false;
            return false;
        }

        animationPosition += (target - animationPosition) * ANIMATION_STEP;
        return true;
    }

    protected override void RaiseClick()
    {
        // The value is flipped before base.RaiseClick, so anything that runs during that call
        // already sees the new state.
        IsChecked = !IsChecked;
        base.RaiseClick();
    }

    private SKColor InterpolateColor(SKColor c1, SKColor c2, float t)
    {
        // Linear blend per channel, truncated to a byte. Example: t = 0.5 between 0 and 255 gives
        // 127.
        t = Math.Clamp(t, 0, 1f);
        return new SKColor(
            (byte)(c1.Red + (c2.Red - c1.Red) * t),
            (byte)(c1.Green + (c2.Green - c1.Green) * t),
            (byte)(c1.Blue + (c2.Blue - c1.Blue) * t),
            (byte)(c1.Alpha + (c2.Alpha - c1.Alpha) * t));
    }

    protected override void PrePaint(SKCanvas c)
    {
        base.PrePaint(c);

        // The animation advances before the thumb position is computed, so this frame draws the
        // new position; the Invalidate call schedules the next step.
        if (animationRunning && UpdateAnimation())
            Invalidate(0, false, false);

        float width = Theme.ParseValue(Theme.Switch_Width);
        float height = Theme.ParseValue(Theme.Switch_Height);
        float thumbPadding = Theme.ParseValue(Theme.Switch_ThumbPadding);

        var padding = GetPaddingRect();

        // Centers the track in the padding rect. If the padding rect is smaller than the track, tx
        // and ty fall outside it and the track overflows evenly on both sides.
        float tx = padding.Left + (padding.Width - width) / 2f;
        float ty = padding.Top + (padding.Height - height) / 2f;
        var trackRect = new SKRect(tx, ty, tx + width, ty + height);
        float trackRadius = height / 2f;

        // The thumb fills the track height minus thumbPadding on each side. Example: height 20 and
        // padding 2 give radius 8, with the thumb center ranging from Left+10 to Right-10.
        float thumbRadius = (height - thumbPadding * 2f) / 2f;
        float thumbCX0 = trackRect.Left + thumbPadding + thumbRadius;
        float thumbCX1 = trackRect.Right - thumbPadding - thumbRadius;
        float thumbCX = thumbCX0 + (thumbCX1 - thumbCX0) * animationPosition;
        float thumbCY = trackRect.MidY;

        lastThumbCX = thumbCX;
        lastThumbCY = thumbCY;
        lastThumbRadius = thumbRadius;

        using (var paint = new SKPaint() { IsAntialias = true })
        {
            SKColor trackColor;
            // Priority: invalid first, then disabled, then the animated off/on blend.
            if (!isValid)
                trackColor = Theme.Color_Invalid;
            else
                if (CurrentState == TileState.Disabled)
                    trackColor = Theme.Color_Disabled;
                else
                    trackColor = InterpolateColor(Theme.Color_SwitchTrackOff, Theme.Color_SwitchTrackOn, animationPosition);

            paint.Color = trackColor;
            paint.IsStroke = false;
            c.DrawRoundRect(trackRect, trackRadius, trackRadius, paint);

            // A 1 px dark gray outline is drawn over the filled track using the same rounded rect.
            paint.IsStroke = true;
            paint.StrokeWidth = 1f;
            paint.Color = SKColors.DarkGray;
            c.DrawRoundRect(trackRect, trackRadius, trackRadius, paint);

            paint.IsStroke = false;
            // A faint shadow: a translucent black circle offset 0.5 px right and 1 px down, drawn
            // beneath the thumb.
            paint.Color = new SKColor(0, 0, 0, 40);
            c.DrawCircle(thumbCX + 0.5f, thumbCY + 1f, thumbRadius, paint);

            paint.Color = CurrentState == TileState.Disabled ? new SKColor(220, 220, 220) : Theme.Color_SwitchThumb;
            c.DrawCircle(thumbCX, thumbCY, thumbRadius, paint);
        }
    }

    protected override void PostPaint(SKCanvas c)
    {
        if (!IsFocused)
            return;

        using (var paint = new SKPaint() { IsAntialias = true })
        {
            paint.Color = Theme.Color_Focus;
            paint.IsStroke = false;

            // A focus dot half the thumb's radius, placed using the geometry saved by the most
            // recent PrePaint.
            float focusR = lastThumbRadius * 0.5f;
            c.DrawCircle(lastThumbCX, lastThumbCY, focusR, paint);
        }
    }
}
