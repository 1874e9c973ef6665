/*
 * Blast animation timings in milliseconds. Default is one shared instance with public writable
 * fields, so changing it affects every user.
 */
namespace BB.Bingo.RoomModules.Blast.Common.Models
{
    internal class BlastConfigModel
    {
        public int ProgressDurationMs;
        public int DelayBeforeHidingMs;
        public int DelayBetweenItemFlyingMs;
        public int IncreaseDurationMs;

        public static BlastConfigModel Default = new BlastConfigModel
        {
            ProgressDurationMs = 1300,
            DelayBeforeHidingMs = 1000,
            DelayBetweenItemFlyingMs = 100,
            IncreaseDurationMs = 500
        };
    }
}
