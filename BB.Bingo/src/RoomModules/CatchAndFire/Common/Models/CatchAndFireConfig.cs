/*
 * Holds Catch and Fire tuning values as plain int fields, together with a ready-made Default set.
 */
namespace BB.Bingo.RoomModules.CatchAndFire.Common.Models
{
    internal class CatchAndFireConfig
    {
        /// <summary>
        /// Default is one shared static instance with writable fields, so a change made through it
        /// is seen by every reader of Default afterwards.
        /// </summary>
        public static CatchAndFireConfig Default = new CatchAndFireConfig
        {
            MovementDurationMs = 4000,
            SectionsInitialCapacity = 3,
            MilestonesPerPageCount = 2,
            FinalActionDurationMs = 4000,
            MapMilestoneRewardsFlyDelayMs = 100,
            FinalMilestoneAdditionalRewardsFlyDelayMs = 100,
            EndMiniGameDelayMs = 1000,
            DefaultEndCollectedItemsCount = 1,
            FinalMilestoneRewardsOffsetPercentage = 25,
            CityMusicLowVolume = 0,
            FadeCityMusicVolumeDurationMs = 500,
            BingoWinAnimationFlyDurationMs = 500,
        };
        /// <summary>
        /// Every value is an int, so fractional durations or percentages cannot be expressed here.
        /// </summary>
        public int MovementDurationMs;
        public int SectionsInitialCapacity;
        public int MilestonesPerPageCount;
        public int FinalActionDurationMs;
        public int MapMilestoneRewardsFlyDelayMs;
        public int FinalMilestoneAdditionalRewardsFlyDelayMs;
        public int EndMiniGameDelayMs;
        public int DefaultEndCollectedItemsCount;
        public int FinalMilestoneRewardsOffsetPercentage;
        public int CityMusicLowVolume;
        public int FadeCityMusicVolumeDurationMs;
        public int BingoWinAnimationFlyDurationMs;
    }
}
