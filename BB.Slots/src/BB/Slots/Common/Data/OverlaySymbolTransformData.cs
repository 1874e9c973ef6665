/*
 * Read-only settings for swapping an overlay symbol: the animation names to play as it disappears
 * and appears, and whether the original symbol stays shown, which defaults to true.
 */
namespace BB.Slots.Common.Data
{
    public class OverlaySymbolTransformData
    {
        public readonly string DisappearAnimName;
        public readonly string AppearAnimName;
        public readonly bool ShowOrigin;

        public OverlaySymbolTransformData(string disappearAnimName, string appearAnimName, bool showOrigin = true)
        {
            DisappearAnimName = disappearAnimName;
            AppearAnimName = appearAnimName;
            ShowOrigin = showOrigin;
        }
    }
}
