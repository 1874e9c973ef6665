/*
 * Holds the level's input tuning values: touch and wheel zoom coefficients, touch and move
 * thresholds, move start time and maximum scale. Default is one shared instance with public
 * mutable fields, so changing it affects every user of Default.
 */
namespace BB.Features.HiddenObjects.Minigame.Level.Common
{
    internal class LevelConfig
    {
        public static readonly LevelConfig Default = new LevelConfig
        {
            TouchThreshold = 5,
            TouchZoomCoefficient = 0.002f,
            WheelZoomCoefficient = 0.05f,
            TouchMoveStartTime = 0,
            TouchMoveThreshold = 0.03f,
            MaxScale = 2f
        };

        public int TouchThreshold;

        public float TouchZoomCoefficient;
        public float WheelZoomCoefficient;

        public int TouchMoveStartTime;

        public float TouchMoveThreshold;

        public float MaxScale;
    }
}
