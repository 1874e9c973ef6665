/*
 * Holds touch, zoom, move, scale and auto-paint delay settings as public mutable fields, with a
 * shared Default instance filled by an object initializer.
 */
namespace BB.Features.Coloring.Common.Drawing {
    public class ColoringDrawingConfig {
        /// <summary>
        /// Default is one static, non-readonly instance, so changing its fields or reassigning it
        /// changes what every later reader sees.
        /// </summary>
        public static ColoringDrawingConfig Default = new ColoringDrawingConfig() {
            TouchThreshold = 5,
            TouchZoomCoefficient = 0.002f,
            WheelZoomCoefficient = 0.05f,
            TouchMoveStartTime = 0,
            TouchMoveThreshold = 0.03f,
            MaxScale = 4f,
            DelayAutoPaintMs = 2000f
        };

        public int TouchThreshold;
        public float TouchZoomCoefficient;
        public float WheelZoomCoefficient;
        public int TouchMoveStartTime;
        public float TouchMoveThreshold;
        public float MaxScale;
        public float DelayAutoPaintMs;
    }
}
