/*
 * Defines the abstract fill that paints a rectangle, optionally rounded, along with helpers its
 * subclasses share: drawing and clipping with rounding, and building an SKPaint from a
 * uiImageEffect. The paint helper turns opacity into paint alpha. Grayscale, saturation, contrast
 * and brightness become one color matrix, and a tint becomes a multiply blend; these are composed
 * into a single color filter, and blur is added as an image filter. uiFillSolid is the
 * single-color fill.
 */
using SkiaSharp;
using static SkiaSharp.HarfBuzz.SKShaper;


namespace lornerex.App.UI
{
    //-----------------------------------------------------------------------
    //-----------------------------------------------------------------------
    public abstract class uiFill
    {
        //-------------------------------------------------------------------
        public abstract void Paint(SKCanvas canvas, SKRect rect, float rounding = 0);
        //-------------------------------------------------------------------
        protected static void DrawRect(SKCanvas canvas, SKRect rect, float rounding, SKPaint paint)
        {
            if (rounding > 0)
                canvas.DrawRoundRect(rect, rounding, rounding, paint);
            else
                canvas.DrawRect(rect, paint);
        }
        //-------------------------------------------------------------------
        protected static bool ClipRect(SKCanvas canvas, SKRect rect, float rounding)
        {        // calc rounding clip

            // Saves the canvas only when it clips; a true return means the caller must call
            // canvas.Restore to undo the clip, and false means there is nothing to restore.
            if (rounding > 0)
            {
                canvas.Save();
                canvas.ClipRoundRect(new SKRoundRect(rect, rounding), SKClipOperation.Intersect);
                return true;
            }
            return false;
        }
        //-------------------------------------------------------------------
        public static SKPaint CreateImagePaint(uiImageEffect effect)
        {
            // The caller owns the returned paint and should dispose it; with no effects it is a
            // plain antialiased paint.
            SKPaint paint = new SKPaint() { IsAntialias = true };

            if (effect == null || !effect.HasEffects)
                return paint;

            // ---- OPACITY ----
            if (effect.Opacity < 1f)
            {
                // Example: Opacity 0.5 gives 127.5, truncated to alpha 127.
                paint.Color = SKColors.White.WithAlpha((byte)(effect.Opacity * 255));
            }

            float[] matrix = BuildColorMatrix(effect);
            SKColorFilter filter = null;

            if (matrix != null)
                filter = SKColorFilter.CreateColorMatrix(matrix);

            // ---- TINT ----
            if (effect.Tint.Alpha > 0)
            {
                SKColorFilter tintFilter =
                    SKColorFilter.CreateBlendMode(effect.Tint, SKBlendMode.Multiply);

                // CreateCompose takes the outer filter first, so the color matrix runs on the
                // pixel and the tint multiply is applied to its output.
                filter = filter != null
                    ? SKColorFilter.CreateCompose(tintFilter, filter)
                    : tintFilter;
            }

            if (filter != null)
                paint.ColorFilter = filter;

            // ---- BLUR ----
            if (effect.Blur > 0)
            {
                paint.ImageFilter =
                    SKImageFilter.CreateBlur(effect.Blur, effect.Blur);
            }

            return paint;
        }
        //-------------------------------------------------------------------
        public static float[] BuildColorMatrix(uiImageEffect effect)
        {
            // A null return means the matrix would be identity, letting the caller skip the color
            // filter.
            if (!effect.GrayScale &&
                effect.Brightness == 0 &&
                effect.Contrast == 1 &&
                effect.Saturation == 1)
                return null;

            float s = effect.GrayScale ? 0 : effect.Saturation;
            // Contrast scales each channel by c and adds (1-c)*0.5 in the constant column, so a
            // channel at 0.5 maps to 0.5*c + 0.5 - 0.5*c = 0.5; brightness is added to that same
            // constant.
            float c = effect.Contrast;
            float b = effect.Brightness;

            // Rec. 709 luma weights, which sum to 1.
            float rWeight = 0.2126f;
            float gWeight = 0.7152f;
            float bWeight = 0.0722f;

            // Example: saturation 1 makes sr, sg and sb zero, leaving contrast alone on the
            // diagonal; saturation 0, or GrayScale, puts the full weights in every color row, so
            // all three channels get the same luma.
            float sr = (1 - s) * rWeight;
            float sg = (1 - s) * gWeight;
            float sb = (1 - s) * bWeight;

            // 4x5 matrix
            return new float[]
            {
               (sr + s) * c, sg * c, sb * c, 0,  b + (1-c)*0.5f,
               sr * c, (sg + s) * c, sb * c, 0,  b + (1-c)*0.5f,
               sr * c, sg * c, (sb + s) * c, 0,  b + (1-c)*0.5f,
                0, 0, 0, 1, 0
            };
        }
        //-------------------------------------------------------------------
    } // end of uiFill
    //-----------------------------------------------------------------------
    //-----------------------------------------------------------------------
    public class uiFillSolid : uiFill
    {
        public SKColor Color { get; set; }

        public uiFillSolid(SKColor color) { Color = color; }

        public override void Paint(SKCanvas canvas, SKRect rect, float rounding = 0)
        {
            // A fully transparent color draws nothing, so no paint is created; otherwise the paint
            // is disposed when the method ends.
            if (Color == SKColors.Transparent) return;
            using var paint = new SKPaint { Color = Color, IsAntialias = true };
            DrawRect(canvas, rect, rounding, paint);
        }
    } // end of uiFillSolid
    //-----------------------------------------------------------------------
    //-----------------------------------------------------------------------
}
