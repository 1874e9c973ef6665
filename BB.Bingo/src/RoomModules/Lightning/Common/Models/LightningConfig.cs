/*
 * Tuning values for the Lightning room. Most are durations and intervals in milliseconds, as their
 * Ms suffixes say. The rest are counts, such as bought fly items, cells and progress bar items,
 * plus a low music volume and the nested spin settings. Default is one shared static instance
 * built with fixed values. Because it is a plain writable static field, any code that changes its
 * fields or reassigns it changes what every later reader of Default sees.
 */
namespace BB.Bingo.RoomModules.Lightning.Common.Models
{
    internal class LightningConfig
    {
        public int BoughtFlyItemAnimationDurationMs;
        public int BoughtItemFlyOutDelayMs;
        public int BoughtFlyItemsCount;
        public int IncrementTimeMs;
        public int FlyItemDurationMs;
        public int ShowingRewardsDurationMs;
        public int FlyRewardsDurationMs;
        public int StartDelayFlyItemDurationMs;
        public int DefaultAmountWinTotalPanel;
        public int NumberOfCells;
        public int AfterPopResetCounterDelayMs;
        public int SumIncrementIntervalMs;
        public int RewardsScaleUpAnimationDelayMs;
        public int IncrementPromoIntervalMs;
        public int RoundPowerupFlyDelayMs;
        public int IncrementFlyRewardsMs;
        public int ProgressBarItemsCount;
        public int FadeCityMusicVolumeDurationMs;
        public int CityMusicLowVolume;
        /// <summary>
        /// In Default this holds the very object stored in LightningSpinConfig.Default, not a copy,
        /// so edits made through either reference are shared.
        /// </summary>
        public LightningSpinConfig SpinConfig;

        public static LightningConfig Default = new LightningConfig
        {
            BoughtFlyItemAnimationDurationMs = 700,
            BoughtItemFlyOutDelayMs = 20,
            BoughtFlyItemsCount = 5,
            IncrementTimeMs = 1300,
            FlyItemDurationMs = 200,
            ShowingRewardsDurationMs = 400,
            FlyRewardsDurationMs = 250,
            StartDelayFlyItemDurationMs = 400,
            DefaultAmountWinTotalPanel = 0,
            NumberOfCells = 25, 
            AfterPopResetCounterDelayMs = 2000,
            SumIncrementIntervalMs = 300,
            RewardsScaleUpAnimationDelayMs = 75,
            IncrementPromoIntervalMs = 3000,
            RoundPowerupFlyDelayMs = 100,
            IncrementFlyRewardsMs = 60,
            ProgressBarItemsCount = 4,
            FadeCityMusicVolumeDurationMs = 500,
            CityMusicLowVolume = 0,
            SpinConfig = LightningSpinConfig.Default
        };
    }
}
