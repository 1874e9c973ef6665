/*
 * Fills a rectangle, optionally with rounded corners, using a linear gradient whose axis comes
 * from a direction value. Colors and the optional Positions go straight to Skia, which spreads the
 * colors evenly when no positions are given.
 */
using SkiaSharp;

namespace lornerex.App.UI;

public class uiFillLinearGradient : uiFill {
    public SKColor[] Colors { get; set; }
    public float[]? Positions { get; set; }
    public uiGradientDirection Direction { get; set; }

    public uiFillLinearGradient(SKColor start, SKColor end, uiGradientDirection direction = uiGradientDirection.TopToBottom) {
        Colors = new[] { start, end };
        Direction = direction;
    }

    public uiFillLinearGradient(SKColor[] colors, uiGradientDirection direction = uiGradientDirection.TopToBottom, float[]? positions = null) {
        Colors = colors;
        Direction = direction;
        Positions = positions;
    }

    /// <summary>
    /// Straight directions run between the midpoints of opposite sides, and diagonals run between
    /// opposite corners. For example, LeftToRight on (0,0,200,100) gives (0,50) to (200,50).
    /// Unknown values fall back to top to bottom.
    /// </summary>
    private (SKPoint start, SKPoint end) GetPoints(SKRect rect) {
        switch (Direction) {
            case uiGradientDirection.TopToBottom:
                return (new SKPoint(rect.MidX, rect.Top), new SKPoint(rect.MidX, rect.Bottom));
            case uiGradientDirection.BottomToTop:
                return (new SKPoint(rect.MidX, rect.Bottom), new SKPoint(rect.MidX, rect.Top));
            case uiGradientDirection.LeftToRight:
                return (new SKPoint(rect.Left, rect.MidY), new SKPoint(rect.Right, rect.MidY));
            case uiGradientDirection.RightToLeft:
                return (new SKPoint(rect.Right, rect.MidY), new SKPoint(rect.Left, rect.MidY));
            case uiGradientDirection.TopLeftToBottomRight:
                return (new SKPoint(rect.Left, rect.Top), new SKPoint(rect.Right, rect.Bottom));
            case uiGradientDirection.TopRightToBottomLeft:
                return (new SKPoint(rect.Right, rect.Top), new SKPoint(rect.Left, rect.Bottom));
            case uiGradientDirection.BottomLeftToTopRight:
                return (new SKPoint(rect.Left, rect.Bottom), new SKPoint(rect.Right, rect.Top));
            case uiGradientDirection.BottomRightToTopLeft:
                return (new SKPoint(rect.Right, rect.Bottom), new SKPoint(rect.Left, rect.Top));
            default:
                return (new SKPoint(rect.MidX, rect.Top), new SKPoint(rect.MidX, rect.Bottom));
        }
    }

    public override void Paint(SKCanvas canvas, SKRect rect, float rounding = 0) {
        var (start, end) = GetPoints(rect);
        // Clamp holds the first and last colors beyond the ends of the axis. The shader and paint
        // are disposed after the single draw.
        using (var shader = SKShader.CreateLinearGradient(start, end, Colors, Positions, SKShaderTileMode.Clamp))
        using (var paint = new SKPaint { Shader = shader, IsAntialias = true }) {
            uiFill.DrawRect(canvas, rect, rounding, paint);
        }
    }
}
