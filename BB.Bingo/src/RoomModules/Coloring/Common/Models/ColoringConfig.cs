namespace BB.Bingo.RoomModules.Coloring.Common.Models
{
    /// <summary>
    /// Timings of the round summary, read from the theme's config.json; Default stands while it
    /// loads or when it is missing. All values are in milliseconds.
    /// </summary>
    internal class ColoringConfig
    {
        public static readonly ColoringConfig Default = new ColoringConfig
        {
            ProgressDurationMs = 1000,
            DelayBeforeHidingMs = 1000,
            CounterIncrementDurationMs = 500,
            TotalFlyDurationMs = 1000
        };

        public int ProgressDurationMs;
        public int DelayBeforeHidingMs;
        public int CounterIncrementDurationMs;
        public int TotalFlyDurationMs;
    }
}
