/*
 * Fills a rectangle with a radial gradient whose center is placed as a fraction of the rect and
 * whose radius follows the rect's longer side.
 */
using SkiaSharp;

namespace lornerex.App.UI;

public class uiFillRadialGradient : uiFill {
    public SKColor[] Colors { get; set; }
    public float[]? Positions { get; set; }

    /// <summary>
    /// Center as fractions of width and height; 0.5, 0.5 is the middle.
    /// </summary>
    public float CenterX { get; set; } = 0.5f;
    public float CenterY { get; set; } = 0.5f;
    public float RadiusScale { get; set; } = 1.0f;

    public uiFillRadialGradient(SKColor center, SKColor edge) {
        Colors = new[] { center, edge };
    }

    public uiFillRadialGradient(SKColor[] colors, float[]? positions = null) {
        Colors = colors;
        Positions = positions;
    }

    public override void Paint(SKCanvas canvas, SKRect rect, float rounding = 0) {
        var center = new SKPoint(rect.Left + rect.Width * CenterX, rect.Top + rect.Height * CenterY);
        // The radius is half the longer side times RadiusScale. For example, 200x100 with the
        // defaults gives center (left+100, top+50) and radius 100, so the corners, about 112 away,
        // get the clamped edge color.
        var radius = Math.Max(rect.Width, rect.Height) / 2f * RadiusScale;
        using (var shader = SKShader.CreateRadialGradient(center, radius, Colors, Positions, SKShaderTileMode.Clamp))
        using (var paint = new SKPaint { Shader = shader, IsAntialias = true }) {
            uiFill.DrawRect(canvas, rect, rounding, paint);
        }
    }
}
