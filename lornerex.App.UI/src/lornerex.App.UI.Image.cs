/*
 * Holds a set of visual adjustments for an image. Each setter keeps its value within range and
 * calls OnChanged only when the stored value actually changes. HasEffects tells whether any
 * setting differs from its neutral value.
 */
using System;
using SkiaSharp;

namespace lornerex.App.UI
{
    public class uiImageEffect
    {
        private bool grayScale = false;
        private float opacity = 1.0f;
        private SKColor tint = SKColors.Transparent;
        private float blur = 0f;
        private float brightness = 0f; // -1f bis 1f
        private float contrast = 1f;   // 0f bis 2f
        private float saturation = 1f; // 0f bis 2f

        /// <summary>
        /// Owners hook this to react to changes. Assigning an equal value, or one that clamps to
        /// the current value, does not call it.
        /// </summary>
        internal Action OnChanged { get; set; }

        public float Opacity
        {
            get => opacity;
            set
            {
                // For example, 1.5 is stored as 1, so with opacity already at 1 nothing changes
                // and no callback fires.
                float val = Math.Clamp(value, 0f, 1f);
                if (opacity != val) { opacity = val; OnChanged?.Invoke(); }
            }
        }

        public bool GrayScale
        {
            get => grayScale;
            set { if (grayScale != value) { grayScale = value; OnChanged?.Invoke(); } }
        }

        public SKColor Tint
        {
            get => tint;
            set { if (tint != value) { tint = value; OnChanged?.Invoke(); } }
        }

        public float Blur
        {
            get => blur;
            set
            {
                // Negative blur is raised to 0.
                float val = Math.Max(0f, value);
                if (blur != val) { blur = val; OnChanged?.Invoke(); }
            }
        }

        public float Brightness
        {
            get => brightness;
            set
            {
                float val = Math.Clamp(value, -1f, 1f);
                if (brightness != val) { brightness = val; OnChanged?.Invoke(); }
            }
        }

        public float Contrast
        {
            get => contrast;
            set
            {
                float val = Math.Clamp(value, 0f, 2f);
                if (contrast != val) { contrast = val; OnChanged?.Invoke(); }
            }
        }

        public float Saturation
        {
            get => saturation;
            set
            {
                float val = Math.Clamp(value, 0f, 2f);
                if (saturation != val) { saturation = val; OnChanged?.Invoke(); }
            }
        }

        /// <summary>
        /// The neutral values are opacity 1, no grayscale, a tint with zero alpha, no blur,
        /// brightness 0, contrast 1 and saturation 1.
        /// </summary>
        public bool HasEffects => opacity < 1f || grayScale || tint.Alpha > 0 ||
                                  blur > 0f || brightness != 0f || contrast != 1f || saturation != 1f;
    }
}
