/*
 * Holds plain settable timing and count values for the popup's fly, scroll and progress
 * animations. The class itself supplies no defaults and performs no checks.
 */
namespace BB.Features.Chef.Popup.Main.TiersMapPopup
{
    internal class ChefTiersMapPopupUiConfig
    {
        public int GiftFlyIntervalMs { get; set; }
        public int CreditFlyIntervalMs { get; set; }
        public int CreditFlyCount { get; set; }
        public int EndCollectGiftDelay { get; set; }
        public float LevelUpScrollPaceMsPerPercent { get; set; }
        public int LevelUpScrollExtraDurationMs { get; set; }
        public int PostProgressAnimationDelayMs { get; set; }
        public int PantryPassIconFlyDurationMs { get; set; }
        public float ProgressLastTierPercent { get; set; }
    }
}
