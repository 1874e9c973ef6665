/*
 * An item that shows a bitmap. The constructor sizes the box from the requested width and height,
 * keeping the image's proportions when only one of them is given. Painting fits the whole image
 * inside the client area and centres it, leaving empty bands on two sides when the proportions
 * differ.
 */
using SkiaSharp;

namespace lornerex.App.ReporterEngine
{
    public class ImageItem : Item
    {
        public SKImage Image { get; set; }
        public ImageItem() { }
        /// <summary>
        /// aspect is height divided by width. Example: for a 400×200 image, width 50 gives height
        /// 25, and height 30 gives width 60. With neither argument the inherited 100×100 mm box
        /// stays. A null or zero-sized image counts as square.
        /// </summary>
        public ImageItem(SKImage image, MM? width = null, MM? height = null)
        {
            Image = image;
            float aspect = 1f;
            if (image != null && image.Width > 0 && image.Height > 0)
            {
                aspect = (float)image.Height / image.Width;
            }
            if (width.HasValue && height.HasValue)
            {
                Position.Width = width.Value;
                Position.Height = height.Value;
            }
            else if (width.HasValue)
            {
                Position.Width = width.Value;
                Position.Height = width.Value * aspect;
            }
            else if (height.HasValue)
            {
                Position.Height = height.Value;
                Position.Width = (aspect > 0) ? (height.Value / aspect) : height.Value;
            }
        }

        protected override void PaintClientArea(Document doc, SKCanvas c, Rect rect, PaintContext? context = null)
        {
            base.PaintClientArea(doc, c, rect, context);

            if (Image == null || Image.Width <= 0 || Image.Height <= 0) return;

            var dest = rect.ToSKRect();
            if (dest.Width <= 0 || dest.Height <= 0) return;

            // Scales the image to fit inside the box. Example: an image with aspect 2 in a 100×100
            // box draws at 100×50, shifted down by 25 to centre it.
            float imageAspect = (float)Image.Width / Image.Height;
            float destAspect = dest.Width / dest.Height;

            float drawWidth;
            float drawHeight;
            if (imageAspect > destAspect)
            {
                drawWidth = dest.Width;
                drawHeight = dest.Width / imageAspect;
            }
            else
            {
                drawHeight = dest.Height;
                drawWidth = dest.Height * imageAspect;
            }

            var drawRect = new SKRect(
                dest.Left + (dest.Width - drawWidth) / 2f,
                dest.Top + (dest.Height - drawHeight) / 2f,
                dest.Left + (dest.Width - drawWidth) / 2f + drawWidth,
                dest.Top + (dest.Height - drawHeight) / 2f + drawHeight);

            c.DrawImage(Image, drawRect, new SKSamplingOptions(SKFilterMode.Linear, SKMipmapMode.Linear), null);
        }

        /// <summary>
        /// The copy refers to the same SKImage object rather than a new bitmap.
        /// </summary>
        protected override void CopyTo(Item target)
        {
            base.CopyTo(target);
            if (target is ImageItem img)
            {
                img.Image = Image;
            }
        }
    }
}
