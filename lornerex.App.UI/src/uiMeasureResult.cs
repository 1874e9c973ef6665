/*
 * A value type pairing a measured size with a baseline offset, convertible to and from SKSize so
 * layout code can return either.
 */
using SkiaSharp;

namespace lornerex.App.UI
{
    //-----------------------------------------------------------------------
    //-----------------------------------------------------------------------    
    public struct uiMeasureResult
    {
        public SKSize Size;
        public float BaselineOffset;

        /// <summary>
        /// BaselineOffset defaults to -1, the value the tile layout also passes.
        /// </summary>
        public uiMeasureResult(SKSize size, float baselineOffset = -1)
        {
            Size = size;
            BaselineOffset = baselineOffset;
        }

        public uiMeasureResult(float width, float height, float baselineOffset = -1)
        {
            Size = new SKSize(width, height);
            BaselineOffset = baselineOffset;
        }

        /// <summary>
        /// Converting from SKSize sets the baseline to -1; converting back to SKSize drops the
        /// baseline.
        /// </summary>
        public static implicit operator uiMeasureResult(SKSize size)
        {
            return new uiMeasureResult(size);
        }
        public static implicit operator SKSize(uiMeasureResult result)
        {
            return result.Size;
        }

        public float Width => Size.Width;
        public float Height => Size.Height;

        public override string ToString()
        {
            // Example: "Size(100, 40), Baseline(-1)".
            return $"Size({Size.Width}, {Size.Height}), Baseline({BaselineOffset})";
        }

    } // end of uiMeasureResult

    //-----------------------------------------------------------------------
    //-----------------------------------------------------------------------
}
