namespace BB.Bingo.RoomModules.Bee.Common.Models
{
    /// <summary>
    /// Tuning values of the bee feature, loaded from its config file. Durations are in
    /// milliseconds, by the Ms suffix.
    /// </summary>
    internal class BeeConfig
    {
        /// <summary>
        /// Used when the config file does not load. One shared instance.
        /// </summary>
        public static readonly BeeConfig Default = new BeeConfig
        {
            CityMusicLowVolume = 0.3f,
            FadeCityMusicVolumeDurationMs = 500,
            InactiveModeOverlayFadeValue = 0.5f,
            SummaryRewardFlyDurationMs = 700,
            RoundItemFlyDurationMs = 700,
            SectionsInitialCapacity = 3,
            PointsPerSection = 10,
            ProgressSpeedPerPointMs = 20,
            FallSpeedPerPointMs = 5,
            LivesIncrementDurationMs = 300
        };

        public float CityMusicLowVolume;
        public int FadeCityMusicVolumeDurationMs;
        public float InactiveModeOverlayFadeValue;
        public int SummaryRewardFlyDurationMs;
        public int RoundItemFlyDurationMs;
        public int SectionsInitialCapacity;
        public float PointsPerSection;
        public int ProgressSpeedPerPointMs;
        public int FallSpeedPerPointMs;
        public int LivesIncrementDurationMs;
    }
}
