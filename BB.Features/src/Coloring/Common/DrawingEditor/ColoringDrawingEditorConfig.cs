/*
 * Holds settings for the coloring drawing editor; the shared Default instance shows the
 * out-of-coloring-item tooltip for 3000 milliseconds.
 */
namespace BB.Features.Coloring.Common.DrawingEditor
{
    public class ColoringDrawingEditorConfig
    {
        public float OutOfColoringItemTooltipDurationMs;

        public static ColoringDrawingEditorConfig Default = new ColoringDrawingEditorConfig
        {
            OutOfColoringItemTooltipDurationMs = 3000
        };
    }
}
