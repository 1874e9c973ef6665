/*
 * Tuning values for the obstacle trail: counts, timings in milliseconds, scroll and offset
 * factors, and a table that pairs progress durations with percent thresholds. Default supplies one
 * shared instance with preset values, and ObstacleTrailProgressDurationConfig is the row type of
 * that table. All fields are public and writable. Any change to Default's values or arrays is
 * therefore seen by every reader of Default.
 */
namespace BB.Bingo.RoomModules.ObstacleTrail.Common.Models
{
    internal class ObstacleTrailConfig
    {
        public int MilestonesPerPageCount;
        public int CityMusicLowVolume;
        public int FadeCityMusicVolumeDurationMs;
        /// <summary>
        /// Jagged array indexed by tier, where each inner array lists the transition type values
        /// for that tier.
        /// </summary>
        public int[][] TransitionTypesByTier;
        public int ShowTutorialDurationMs;
        public int MaxShownObstacleCount;
        public int ProgressBarSliderIndent;
        public int FlightBingoItemDurationMs;
        public ObstacleTrailProgressDurationConfig[] ObstacleTrailProgressDurationConfig;
        public int FlightInventoryToolDurationMs;
        public float BcsMaximizedFinishScrollDamping;
        public float BcsMaximizedFinishScrollResistance;
        public float BcsCharacterOffsetRatio;
        public int LastTierWinPopupDurationMs;
        public int DelayBetweenInventoryFlyMs;
        public int SectionsInitialCapacity;
        public int StartTierDelayMs;
        public int EndTierDelayMs;
        public int BcsMaximizedTierRewardsMaxCount;
        public int BcsMinimizedTierRewardsMaxCount;
        public int CompletedObstacleTooltipDurationMs;
        public int CharacterSlidingSoundFadeDurationMs;

        /// <summary>
        /// FadeCityMusicVolumeDurationMs is not set here, so in Default it stays at 0.
        /// </summary>
        public static readonly ObstacleTrailConfig Default = new ObstacleTrailConfig
        {
            MilestonesPerPageCount = 10,
            CityMusicLowVolume = 0,
            TransitionTypesByTier = new[]
            {
                new[] {1},
                new[] {1},
                new[] {1},
            },
            ShowTutorialDurationMs = 3000,
            MaxShownObstacleCount = 4,
            ProgressBarSliderIndent = 7,
            FlightBingoItemDurationMs = 1000,
            ObstacleTrailProgressDurationConfig = new[]
            {
                new ObstacleTrailProgressDurationConfig
                {
                    // Rows are listed by rising PercentThreshold (0, 11, 31, 51), each with a
                    // longer duration, from 1000 ms up to 4000 ms.
                    DurationMs = 1000,
                    PercentThreshold = 0
                },
                new ObstacleTrailProgressDurationConfig
                {
                    DurationMs = 2000,
                    PercentThreshold = 11
                },
                new ObstacleTrailProgressDurationConfig
                {
                    DurationMs = 3000,
                    PercentThreshold = 31
                },
                new ObstacleTrailProgressDurationConfig
                {
                    DurationMs = 4000,
                    PercentThreshold = 51
                },
            },
            FlightInventoryToolDurationMs = 900,
            BcsMaximizedFinishScrollDamping = 10f,
            BcsMaximizedFinishScrollResistance = 0f,
            BcsCharacterOffsetRatio = 0.4f,
            LastTierWinPopupDurationMs = 10000,
            DelayBetweenInventoryFlyMs = 500,
            SectionsInitialCapacity = 1,
            StartTierDelayMs = 1000,
            EndTierDelayMs = 3000,
            BcsMaximizedTierRewardsMaxCount = 3,
            BcsMinimizedTierRewardsMaxCount = 3,
            CompletedObstacleTooltipDurationMs = 2000,
            CharacterSlidingSoundFadeDurationMs = 300
        };
    }

    /// <summary>
    /// One row of the progress duration table: a duration in milliseconds paired with a percent
    /// threshold.
    /// </summary>
    internal class ObstacleTrailProgressDurationConfig
    {
        public int DurationMs;
        public int PercentThreshold;
    }
}
