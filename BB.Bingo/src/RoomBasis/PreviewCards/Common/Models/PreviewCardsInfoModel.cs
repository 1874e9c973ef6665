namespace BB.Bingo.RoomBasis.PreviewCards.Common.Models
{
    /// <summary>
    /// Whether the preview cards show their tooltip, and for how many milliseconds.
    /// </summary>
    public sealed class PreviewCardsInfoModel
    {
        public PreviewCardsInfoModel(bool showTooltip, int tooltipTimeoutMs)
        {
            ShowTooltip = showTooltip;
            TooltipTimeoutMs = tooltipTimeoutMs;
        }

        public bool ShowTooltip { get; }

        public int TooltipTimeoutMs { get; }
    }
}
