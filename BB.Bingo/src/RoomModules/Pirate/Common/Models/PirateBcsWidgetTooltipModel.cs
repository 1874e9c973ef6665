/*
 * Immutable widget tooltip settings: whether to show it, a timeout in milliseconds, and an
 * optional minimum mode that may be null.
 */
namespace BB.Bingo.RoomModules.Pirate.Common.Models
{
    public class PirateBcsWidgetTooltipModel
    {
        public readonly bool ShowWidgetTooltip;
        public readonly int TimeoutMs;
        public readonly int? MinMode;

        public PirateBcsWidgetTooltipModel(bool show, int timeoutMs, int? minMode)
        {
            ShowWidgetTooltip = show;
            TimeoutMs = timeoutMs;
            MinMode = minMode;
        }
    }
}
