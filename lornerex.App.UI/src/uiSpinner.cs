/*
 * Draws an animated busy indicator in one of three styles: three bouncing dots, a rotating open
 * arc or a pulsing disc. All shapes are sized from the shorter side of the padding rectangle, so
 * they stay square and inside it. Animate adds elapsed seconds times Speed to a shared phase and
 * asks for a repaint on each frame. PrePaint turns that phase into dot heights, an arc angle or a
 * disc radius, so the picture depends only on accumulated time. By default the control is two "h"
 * units square and uses the theme accent color.
 */
using SkiaSharp;
using System;
using System.Linq;

namespace lornerex.App.UI;

[dataComponent("Spinner")]
public class uiSpinner : uiObject
{
    private const int DOTS_COUNT = 3;
    private const float DOTS_RADIUS = 0.13f;
    private const float DOTS_SPACING = 0.6f;
    private const float DOTS_AMPLITUDE = 0.2f;
    private const float DOTS_PERIOD_SEC = 0.8f;
    private const float DOTS_PHASE_OFFSET = 0.15f;

    private const float RING_SWEEP_DEG = 270f;
    private const float RING_PERIOD_SEC = 1.0f;
    private const float RING_STROKE = 0.09f;

    private const float PULSE_PERIOD_SEC = 1.2f;
    private const float PULSE_MIN = 0.25f;
    private const float PULSE_MAX = 0.45f;

    /// <summary>
    /// Accumulated animated time in seconds, already scaled by Speed. It is never reset; each
    /// painter reduces it to its own period (dots through sine periodicity, the ring with % 360,
    /// the pulse with % 1).
    /// </summary>
    private float phase = 0f;

    /// <summary>
    /// Time multiplier applied in Animate: 2 plays twice as fast, and 0 freezes the picture while
    /// repaints continue.
    /// </summary>
    public float Speed { get; set; } = 1f;

    public uiSpinner(string? classes = null, uiStyle? style = null) : base(classes, style)
    {
        Setup = new(this);

        Setup
            .Width("2h")
            .Height("2h");
        SpinnerColor = Theme.Color_Accent;

        Style.Apply(this, classes);
    }

    public uiSpinnerSetup Setup { get; private set; }
    public uiSpinnerStyle SpinnerStyle { get; set; }
    public SKColor SpinnerColor { get; set; }
    public float StrokeWidth { get; set; }

    public override void Animate(uiAnimationContext ac)
    {
        base.Animate(ac);

        phase += ac.SecDelta * Speed;
        Invalidate(0, false, false);
    }

    protected override void PrePaint(SKCanvas c)
    {
        base.PrePaint(c);

        var rect = GetPaddingRect();
        if (rect.Width <= 0 || rect.Height <= 0)
            return;

        // The shorter side is the size unit for every shape. Example: a 40x24 padding rect gives
        // unit 24.
        var unit = Math.Min(rect.Width, rect.Height);

        using var paint = new SKPaint
        {
            IsAntialias = true,
            Color = SpinnerColor,
        };

        // Any value that is neither Ring nor Pulse falls through to the dots.
        switch (SpinnerStyle)
        {
            case uiSpinnerStyle.Ring:
                PaintRing(c, rect, unit, paint);
                break;
            case uiSpinnerStyle.Pulse:
                PaintPulse(c, rect, unit, paint);
                break;
            case uiSpinnerStyle.Dots:
            default:
                PaintDots(c, rect, unit, paint);
                break;
        }
    }

    private void PaintDots(SKCanvas c, SKRect rect, float unit, SKPaint paint)
    {
        float r = DOTS_RADIUS * unit;
        float step = DOTS_SPACING * unit;
        float amp = DOTS_AMPLITUDE * unit;

        // The centers span two steps, and the row is centered on MidX. Example with unit 24: r =
        // 3.12, step = 14.4, so the centers sit at MidX-14.4, MidX and MidX+14.4.
        float totalWidth = (DOTS_COUNT - 1) * step;
        float startCX = rect.MidX - totalWidth / 2f;
        float cy = rect.MidY;

        paint.Style = SKPaintStyle.Fill;

        for (int i = 0; i < DOTS_COUNT; i++)
        {
            // Each dot lags the one before it by 0.15 s, and t counts 0.8 s periods.
            double t = (phase - i * DOTS_PHASE_OFFSET) / DOTS_PERIOD_SEC;
            // Negative sine values are clamped to 0, so each dot rises and falls during half a
            // period (0.4 s) and rests on the center line for the other half. Subtracting from cy
            // moves the dot upward.
            double s = Math.Max(0.0, Math.Sin(t * Math.PI * 2.0));

            float cx = startCX + i * step;
            float centerY = cy - (float)(s * amp);

            c.DrawCircle(cx, centerY, r, paint);
        }
    }

    private void PaintRing(SKCanvas c, SKRect rect, float unit, SKPaint paint)
    {
        // A positive StrokeWidth wins; otherwise the stroke is 9% of unit, with a minimum of 1 px.
        float stroke = StrokeWidth > 0 ? StrokeWidth : Math.Max(1f, RING_STROKE * unit);
        // The stroke is centered on the path, so half of it extends beyond the radius. Example:
        // unit 24 gives stroke 2.16 and radius 9.84, leaving the outer edge about 0.9 px inside
        // the unit square.
        float radius = unit / 2f - stroke;

        paint.Style = SKPaintStyle.Stroke;
        paint.StrokeWidth = stroke;
        paint.StrokeCap = SKStrokeCap.Round;

        // One full turn per RING_PERIOD_SEC. Example: phase 2.25 gives 810 % 360 = 90 degrees.
        float startAngle = (phase / RING_PERIOD_SEC * 360f) % 360f;

        var oval = new SKRect(
            rect.MidX - radius,
            rect.MidY - radius,
            rect.MidX + radius,
            rect.MidY + radius);

        using var path = new SKPath();
        // The 270-degree sweep leaves a 90-degree gap, and that gap rotates with startAngle.
        path.AddArc(oval, startAngle, RING_SWEEP_DEG);
        c.DrawPath(path, paint);
    }

    private void PaintPulse(SKCanvas c, SKRect rect, float unit, SKPaint paint)
    {
        // t is the fraction of the 1.2 s period that has elapsed.
        double t = (phase / PULSE_PERIOD_SEC) % 1.0;
        // Cosine easing: 0 at t = 0, 1 at t = 0.5, and back to 0 at t = 1.
        double eased = (1.0 - Math.Cos(t * Math.PI * 2.0)) / 2.0;

        // The radius moves between 25% and 45% of unit. Example: t = 0.25 gives eased 0.5 and
        // scale 0.35.
        float scale = (float)(PULSE_MIN + (PULSE_MAX - PULSE_MIN) * eased);
        float radius = scale * unit;

        // Opacity falls as the disc grows, from 255 at its smallest to 100 at its largest.
        // Example: eased 0.5 gives 255 - 77.5, truncated to 177.
        byte alpha = (byte)(255 - 155 * eased);

        paint.Style = SKPaintStyle.Fill;
        paint.Color = SpinnerColor.WithAlpha(alpha);

        c.DrawCircle(rect.MidX, rect.MidY, radius, paint);
    }
}
