/*
 * Holds the module's tunable display and sound settings; the module controller loads them from the
 * skin's config.json and passes the shared Default instance as the fallback.
 */
namespace BB.Bingo.RoomModules.YouCanWin.Common.Models
{
    internal class YouCanWinConfig
    {
        public int WinAnimationDrawOrder;
        public int BoardItemCapacity;
        public int WinnerAnimationDelayMs;
        public int MinModeCreditsSound;
        public int MaxModeCreditsSound;
        public bool ShowCountryFlag;
        public bool ShowWinnersAfterCardPurchase;
        public bool ShowWinnersInRound;
    
        /// <summary>
        /// Shared static instance with mutable public fields, so changing a field here changes the
        /// fallback for every later config load.
        /// </summary>
        public static readonly YouCanWinConfig Default = new YouCanWinConfig
        {
            WinAnimationDrawOrder = 100,
            BoardItemCapacity = 3,
            WinnerAnimationDelayMs = 200,
            MinModeCreditsSound = 1,
            MaxModeCreditsSound = 4,
            ShowCountryFlag = true,
            ShowWinnersAfterCardPurchase = true,
            ShowWinnersInRound = true
        };
    }
}
