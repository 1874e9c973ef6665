/*
 * Timing settings for the coloring studio, in milliseconds; the shared Default instance uses 500
 * for progress changes and 1000 for double clicks.
 */
namespace BB.Features.Coloring.Common.Studio
{
    internal class ColoringStudioConfig
    {
        public static ColoringStudioConfig Default = new ColoringStudioConfig
        {
            ProgressChangeDurationMs = 500,
            DoubleClickIntervalMs = 1000
        };

        public int ProgressChangeDurationMs;
        public int DoubleClickIntervalMs;
    }
}
