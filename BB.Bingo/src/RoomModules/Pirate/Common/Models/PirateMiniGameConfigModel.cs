/*
 * Timing and limit settings for the minigame: mostly durations and delays in milliseconds, plus a
 * cannon rotation ratio and two count limits for reward views and map rewards.
 */
namespace BB.Bingo.RoomModules.Pirate.Common.Models
{
    public class PirateMiniGameConfigModel
    {
        public int EndGameDelayMs;
        public int CannonRotationDurationMs;
        public float CannonRotationRatio;
        public int MapProgressUpdateDurationMs;
        public int BetweenItemsHighlightDelayMs;
        public int AfterItemsHighlightDelayMs;

        public int SummaryRewardFlyOutDelayMs;
        public int SummaryAnnounceAnimationTimeMs;
        public int SummaryAnnouncesDelayMs;
        public int FlyRewardDurationMs;
        public int FlyRewardShiftMs;
        public int MaxRewardsViewsInTrailCount;
        public int MapRewardsLimit;

        /// <summary>
        /// Fallback values that set all thirteen fields, so no default setting is left at zero.
        /// Default is one shared instance with public mutable fields, so writing a field through
        /// Default changes it for every reader.
        /// </summary>
        public static readonly PirateMiniGameConfigModel Default = new PirateMiniGameConfigModel
        {
            EndGameDelayMs = 3000,
            MapProgressUpdateDurationMs = 500,
            BetweenItemsHighlightDelayMs = 60,
            AfterItemsHighlightDelayMs = 2500,
            FlyRewardDurationMs = 300,
            FlyRewardShiftMs = 70,
            MaxRewardsViewsInTrailCount = 8,
            SummaryRewardFlyOutDelayMs = 200,
            SummaryAnnounceAnimationTimeMs = 250,
            SummaryAnnouncesDelayMs = 1100,
            CannonRotationDurationMs = 500,
            CannonRotationRatio = 0.75f,
            MapRewardsLimit = 3
        };
    }
}
