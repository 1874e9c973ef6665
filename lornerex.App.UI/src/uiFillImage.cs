/*
 * Paints a bitmap resource into a rectangle, clipped to the rectangle and its rounding. It places
 * the image in one of four modes: cover, fit, stretch to fill, or tile at natural size. The paint
 * is built from Effect, which carries the opacity.
 */
using SkiaSharp;

namespace lornerex.App.UI;

public class uiFillImage : uiFill {
    public uiBitmapResource? Source { get; set; }
    public uiImageSizeMode SizeMode { get; set; } = uiImageSizeMode.Cover;
    public uiImageEffect Effect { get; } = new uiImageEffect();

    public uiFillImage() { }

    public uiFillImage(uiBitmapResource source, uiImageSizeMode sizeMode = uiImageSizeMode.Cover, float opacity = 1f) {
        Source = source;
        SizeMode = sizeMode;
        Effect.Opacity = opacity;
    }

    public override void Paint(SKCanvas canvas, SKRect rect, float rounding = 0) {
        // Nothing is drawn while there is no resource or the resource has no image.
        if (Source?.Image == null) return;
        using (var paint = uiFill.CreateImagePaint(Effect)) {
            // clipped tells whether the canvas state must be restored after drawing.
            bool clipped = uiFill.ClipRect(canvas, rect, rounding);
            switch (SizeMode) {
                case uiImageSizeMode.Cover:
                    PaintCover(canvas, Source.Image, rect, paint);
                    break;

                case uiImageSizeMode.Fit:
                    PaintFit(canvas, Source.Image, rect, paint);
                    break;

                case uiImageSizeMode.Fill:
                    canvas.DrawImage(Source.Image, rect, paint);
                    break;

                case uiImageSizeMode.Tile:
                    PaintTile(canvas, Source.Image, rect, paint);
                    break;

                // Any unlisted mode stretches like Fill.
                default:
                    canvas.DrawImage(Source.Image, rect, paint);
                    break;
            }
            if (clipped) canvas.Restore();
        }
    }

    /// <summary>
    /// Scales by the larger ratio so the image covers the rect, centred, and the clip cuts off the
    /// overflow. For example, 100x100 into 200x100 gives scale 2 and a 200x200 image drawn 50 above
    /// the top.
    /// </summary>
    private static void PaintCover(SKCanvas canvas, SKImage image, SKRect rect, SKPaint paint) {
        var scale = Math.Max(rect.Width / image.Width, rect.Height / image.Height);
        var w = image.Width * scale;
        var h = image.Height * scale;
        var x = rect.Left + (rect.Width - w) / 2f;
        var y = rect.Top + (rect.Height - h) / 2f;
        canvas.DrawImage(image, new SKRect(x, y, x + w, y + h), paint);
    }

    /// <summary>
    /// Scales by the smaller ratio so the whole image shows, centred. For example, 100x100 into
    /// 200x100 gives scale 1 and an x offset of 50.
    /// </summary>
    private static void PaintFit(SKCanvas canvas, SKImage image, SKRect rect, SKPaint paint) {
        var scale = Math.Min(rect.Width / image.Width, rect.Height / image.Height);
        var w = image.Width * scale;
        var h = image.Height * scale;
        var x = rect.Left + (rect.Width - w) / 2f;
        var y = rect.Top + (rect.Height - h) / 2f;
        canvas.DrawImage(image, new SKRect(x, y, x + w, y + h), paint);
    }

    /// <summary>
    /// Tiles start at the rect's top-left at natural size, and the last row and column may reach
    /// past the rect.
    /// </summary>
    private static void PaintTile(SKCanvas canvas, SKImage image, SKRect rect, SKPaint paint) {
        for (float y = rect.Top; y < rect.Bottom; y += image.Height)
            for (float x = rect.Left; x < rect.Right; x += image.Width)
                canvas.DrawImage(image, x, y, paint);
    }
}
