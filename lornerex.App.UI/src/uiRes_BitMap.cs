/*
 * Loads images as bitmap resources and sizes them to fit layout rectangles. uiBitmapResource
 * decodes raw bytes into an SKImage when its base class calls CreateResource, and disposes the
 * image in DestroyResource. Its static factories forward to the base class with no context.
 * RES_BITMAP is a reference that, when its base class asks LoadValue for a value, chooses a
 * factory by source kind; its Bitmap property and implicit conversion hand out the resource.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using SkiaSharp;
using SkiaSharp.HarfBuzz;

namespace lornerex.App.UI
{
    //-----------------------------------------------------------------------
    //-----------------------------------------------------------------------
    public class uiBitmapResource: bbResource_ths
    {
        public SKImage Image { get; private set; }

        public uiBitmapResource(string pass) : base(pass) { }
        //-------------------------------------------------------------------
        public SKRect GetScaledRectAspect(SKRect targetRect, uiAlign horizontalAlign = uiAlign.Center, uiAlign verticalAlign = uiAlign.Center)
        {
            // Returns an empty rect when there is no image or the target has no area, so the
            // aspect divisions below never divide by zero.
            if (Image == null || Image.Width <= 0 || Image.Height <= 0)
                return SKRect.Empty;

            if (targetRect.Width <= 0 || targetRect.Height <= 0)
                return SKRect.Empty;

            float imageAspect = (float)Image.Width / Image.Height;
            float targetAspect = targetRect.Width / targetRect.Height;

            float scaledWidth;
            float scaledHeight;

            // Fits the whole image inside the target while keeping its aspect. Example: a 200x100
            // image (aspect 2) in a 100x100 target (aspect 1) becomes 100 wide and 50 tall.
            if (imageAspect > targetAspect)
            {
                // Image is relatively wider than target — constrain by width
                scaledWidth = targetRect.Width;
                scaledHeight = scaledWidth / imageAspect;
            }
            else
            {
                // Image is relatively taller than target — constrain by height
                scaledHeight = targetRect.Height;
                scaledWidth = scaledHeight * imageAspect;
            }

            // Any alignment other than Start, Center or End, such as Stretch, is treated like
            // Start. In the example, Center gives offsetY (100-50)/2 = 25, so the rect spans
            // top+25 to top+75.
            float offsetX = horizontalAlign switch
            {
                uiAlign.Start => 0,
                uiAlign.Center => (targetRect.Width - scaledWidth) / 2,
                uiAlign.End => targetRect.Width - scaledWidth,
                _ => 0
            };

            float offsetY = verticalAlign switch
            {
                uiAlign.Start => 0,
                uiAlign.Center => (targetRect.Height - scaledHeight) / 2,
                uiAlign.End => targetRect.Height - scaledHeight,
                _ => 0
            };

            return new SKRect(
                targetRect.Left + offsetX,
                targetRect.Top + offsetY,
                targetRect.Left + offsetX + scaledWidth,
                targetRect.Top + offsetY + scaledHeight);
        }
        //-------------------------------------------------------------------
        public SKRect GetRatioRectByWidth(float x, float y, float width)
        {
            // Without an image, a fixed 100x100 rect at the origin is returned, ignoring x and y.
            if (Image == null) return new SKRect(0, 0, 100, 100);

            // Height follows the image's aspect: a 400x200 image at width 100 gives scale 0.25 and
            // height 50.
            var scaleKoef = width / (float)Image.Width;
            var height = (float)Image.Height * scaleKoef;
            return new SKRect(x, y, x + width, y + height);
        }
        //-------------------------------------------------------------------
        protected override void CreateResource(byte[] data, object context)
        {
            // Null data leaves Image as it is; undecodable data makes FromEncodedData return null,
            // so Image is null afterwards.
            if (data == null) return;
            using var stream = new MemoryStream(data);
            Image = SKImage.FromEncodedData(stream);
        }
        //-------------------------------------------------------------------
        protected override void DestroyResource()
        {
            // Disposes the native image and clears the property, so a second call does nothing and
            // GetScaledRectAspect then returns an empty rect.
            if (Image != null)
            {
                Image.Dispose();
                Image = null;
            }
        }
        //-------------------------------------------------------------------        
        public static uiBitmapResource FromEmbeddedResource(string searchPattern)
        {
            // Each factory passes a null context, which CreateResource here does not use.
            return FromEmbeddedResource<uiBitmapResource>(searchPattern, null);
        }
        //-------------------------------------------------------------------        
        public static uiBitmapResource FromData(byte[] data)
        {
            return FromData<uiBitmapResource>(data, null, null);
        }
        //-------------------------------------------------------------------        
        public static uiBitmapResource FromFile(string filename)
        {
            return FromFile<uiBitmapResource>(filename, null);
        }
        //-------------------------------------------------------------------        
        public static uiBitmapResource FromWeb(string url)
        {
            return FromWeb<uiBitmapResource>(url, null);
        }
        //-------------------------------------------------------------------        
    } // end of uiBitmapResource
    //-----------------------------------------------------------------------
    //-----------------------------------------------------------------------
    public class RES_BITMAP : RES<uiBitmapResource>
    {  
        public RES_BITMAP(RES_SOURCE source, string path, bool keepReference = false) : base(source, path, keepReference) { }
        //-------------------------------------------------------------------
        protected override uiBitmapResource LoadValue()
        {
            // Path is read according to the source: an embedded resource search pattern, a file
            // path, a web address, or a path relative to the application's base directory.
            if (Source == RES_SOURCE.EmbeddedResource)
                return uiBitmapResource.FromEmbeddedResource(Path);
            if (Source == RES_SOURCE.File)
                return uiBitmapResource.FromFile(Path);
            if (Source == RES_SOURCE.WebAddress)
                return uiBitmapResource.FromWeb(Path);
            // Content: a file among the program's own files; a missing one stays an empty (blank) bitmap.
            if (Source == RES_SOURCE.Content)
                return uiBitmapResource.FromFile(System.IO.Path.Combine(AppContext.BaseDirectory, Path));
            // Only embedded, file, web and content sources are handled; any other source throws.
            throw new Exception($"RES_BITMAP '{Source}' not found !");
        }
        //-------------------------------------------------------------------
        public uiBitmapResource Bitmap => GetResource();
        //-------------------------------------------------------------------
        public static implicit operator uiBitmapResource(RES_BITMAP res)
        {
            // A null RES_BITMAP converts to null instead of throwing; otherwise each conversion
            // goes through GetResource.
            return res?.Bitmap;
        }
    } // end of RES_BITMAP
    //-----------------------------------------------------------------------
    //-----------------------------------------------------------------------
}
