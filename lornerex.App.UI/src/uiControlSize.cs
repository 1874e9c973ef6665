/*
 * Clamps values into a control's size request and stores the size layout settled on, which only
 * this assembly can set.
 */
using static SkiaSharp.HarfBuzz.SKShaper;

namespace lornerex.App.UI
{
    public class uiControlSize
    {
        public float CheckMinMax(float value)
        {
            // Min is tested before Max, so when Min exceeds Max the result is Max.
            if (value < Request.Min) value = Request.Min;
            if (value > Request.Max) value = Request.Max;
            return value;
        }

        public uiSizeRequest Request { get; } = new uiSizeRequest();

        public float Size { get; internal set; } = 100; // Actual size in pixels after layout resolution
    }
}
