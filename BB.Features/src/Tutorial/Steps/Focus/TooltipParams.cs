/*
 * Holds a tooltip index and whether the tooltip is positioned at an overlay placeholder instead of
 * a step-specific source.
 */
namespace BB.Features.Tutorial.Steps.Focus
{
    public class TooltipParams
    {
        public readonly int Index;
        public readonly bool FromOverlay;

        public TooltipParams(int tooltipId, bool fromOverlay = false)
        {
            Index = tooltipId;
            FromOverlay = fromOverlay;
        }
    }
}
