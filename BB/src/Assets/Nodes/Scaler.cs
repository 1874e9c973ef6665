/*
 * Turns a screen's aspect ratio, width divided by height, into one scale factor by piecewise
 * linear interpolation between breakpoints. Each ratio pairs with the scale at the same index.
 * Below the first ratio the first scale applies and above the last ratio the last scale, both
 * judged with a small tolerance.
 */
using System;
using Monosyne;
using Monosyne.Platform;

namespace BB.Assets.Nodes {
    /// <summary>
    /// Class for calculate scale for all screens
    /// </summary>
    public class Scaler {
        /// <summary>
        /// Default scale and ratio bounds matching the two-point constructor's parameters: scales
        /// 0.8 to 1 over aspect ratios 4/3 to 1.5.
        /// </summary>
        public const float DefaultMinScale = 0.8f;
        public const float DefaultMaxScale = 1f;
        
        public const float DefaultMinAspectRatio = 4.0f / 3;
        public const float DefaultMaxAspectRatio = 1.5f;

        private readonly float[] _scales;
        private readonly float[] _ratios;

        /// <summary>
        /// Linear interpolation between <paramref name="minScale"/> and <paramref name="maxScale"/>, if the aspect ratio is between <paramref name="minAspectRatio"/> and <paramref name="maxAspectRatio"/>
        /// </summary>
        public Scaler(float minScale, float maxScale, float minAspectRatio, float maxAspectRatio) : this(new[] {minScale, maxScale}, new[] {minAspectRatio, maxAspectRatio}) {
        }

        /// <summary>
        /// Linear interpolation between <paramref name="scales"/>, if the aspect ratio is between <paramref name="ratios"/>
        /// </summary>
        public Scaler(float[] scales, float[] ratios) {
            // The arrays are parallel, so their lengths must match; ratios may repeat but must not
            // decrease.
            if (scales.Length != ratios.Length)
                throw new ArgumentException("scales and ratios must have the same length");
            for (int i = 0; i < ratios.Length - 1; ++i) {
                if (ratios[i + 1] < ratios[i])
                    throw new ArgumentException("ratios must be sorted by ascending");
            }

            // The arrays are kept as passed, without copying. CalculateScale reads at least the
            // first entry, so they must not be empty.
            _scales = scales;
            _ratios = ratios;
        }

        public Vector2D CalculateScale(DisplayMode displayMode) {
            // The same factor is used on both axes.
            var scale = CalculateScale(displayMode.Width, displayMode.Height);
            return new Vector2D(scale, scale);
        }

        /// <summary>
        /// With the default constants, width 1400 and height 1000 give ratio 1.4, inside 4/3 to
        /// 1.5. Then k = (0.8 - 1) / (1.3333 - 1.5) = 1.2, so scale = 0.8 + 1.2 * 0.0667 = 0.88.
        /// </summary>
        public float CalculateScale(float width, float height) {
            float scale = 1;
            var aspectRatio = width / height;
            const float epsilon = 1e-05f;

            if (_ratios[0] - aspectRatio > epsilon) {
                scale = _scales[0];
            } else if (aspectRatio - _ratios[_ratios.Length - 1] > epsilon) {
                scale = _scales[_scales.Length - 1];
            } else {
                // The loop does not stop at the first matching segment, so a ratio sitting on an
                // inner breakpoint takes the later segment's value.
                for (int i = 0; i < _ratios.Length - 1; ++i) {
                    if (aspectRatio > _ratios[i] || Math.Abs(aspectRatio - _ratios[i]) < epsilon) {
                        if (aspectRatio < _ratios[i+1] || Math.Abs(aspectRatio - _ratios[i+1]) < epsilon)  {
                            var k = (_scales[i] - _scales[i+1]) / (_ratios[i] - _ratios[i+1]);
                            scale = _scales[i]+k*(aspectRatio-_ratios[i]);
                        }
                    }
                }
            }

            return scale;
        }
    }
}
