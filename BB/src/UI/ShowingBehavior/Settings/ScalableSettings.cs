/*
 * Scale and aspect-ratio arrays are handed to ScalableNode as they are. The first constructor
 * builds two-element arrays, by default scales 0.8 to 1 and aspect ratios 4:3 to 3:2.
 */
namespace BB.UI.ShowingBehavior.Settings
{
    public class ScalableSettings
    {
        public readonly float[] Scales;
        public readonly float[] AspectRatios;

        public ScalableSettings(float minScale = 0.8f,
            float maxScale = 1,
            float minAspectRatio = 4.0f / 3.0f,
            float maxAspectRatio = 3.0f / 2.0f)
            : this(new[] { minScale, maxScale }, new[] { minAspectRatio, maxAspectRatio })
        {
        }

        public ScalableSettings(float[] scales, float[] aspectRatios)
        {
            // The array references are stored directly, so later changes to the caller's arrays
            // show through.
            Scales = scales;
            AspectRatios = aspectRatios;
        }
    }
}
