/*
 * Read-only tooltip settings for the jackpot widget: whether to show the tooltip and a timeout in
 * milliseconds.
 */
namespace BB.Bingo.RoomModules.Lightning.Common.Models
{
    internal class LightningJackpotWidgetTooltipModel
    {
        public readonly bool ShowWidgetTooltip;
        public readonly int TimeoutMs;
        
        public LightningJackpotWidgetTooltipModel(bool showWidgetTooltip, int timeoutMs)
        {
            ShowWidgetTooltip = showWidgetTooltip;
            TimeoutMs = timeoutMs;
        }
    }
}
