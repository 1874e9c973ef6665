/*
 * Tuning values for the thanksgiving room: animation durations, delays, pool and display limits,
 * wheel settings and scroll behaviour, plus a shared Default instance. Every field is a public
 * mutable field, and Default is a single static object. Any code that writes to Default's fields
 * therefore changes them for every reader of Default.
 */
namespace BB.Bingo.RoomModules.Thanksgiving.Common.Models
{
    internal class ThanksgivingConfig
    {
        /// <summary>
        /// readonly only fixes which object Default refers to; its fields, and the contents of its
        /// array, can still be changed.
        /// </summary>
        public static readonly ThanksgivingConfig Default = new ThanksgivingConfig
        {
            CharacterProgressAnimationDurationMs = 3000,
            CharacterBoostProgressAnimationDurationMs = 2000,
            StartMiniGameDelayMs = 1000,
            EndMiniGameDelayMs = 1000,
            BcsUserOffsetRatio = 0.33f,
            MiniGameWheelRotationOptionsCount = 1,
            MiniGameWheelLoopDurationMs = 1,
            MiniGameSpinDelayMs = 0,
            MiniGameWheelMaxValueSectorsIds = new int[1],
            MiniGameFollowersLimit = 2,
            MiniGameExplosionsPoolLimit = 4,
            GrandRewardWidgetLimit = 3,
            MiniGameAmountOfSpinsWhenCounterHides = 2,
            MiniGameMilestoneRewardsMaxCount = 3,
            BingoWinAnimationFlyDurationMs = 500,
            FinishVisibilityPercentage = 10,
            SummaryRewardFlyOutDelayMs = 200,
            SummaryAnnounceAnimationTimeMs = 250,
            SummaryAnnouncesDelayMs = 1000,
            BcsMaximizedFinishVisiblePosition = 0.97f,
            BcsMaximizedFinishScrollDamping = 4f,
            BcsMaximizedFinishScrollResistance = 0f,
            MaxMilestonesOnScreen = 3,
            MiniGameAdditionalLevelProgressMaxPercent = 99,
        };
        public int CharacterProgressAnimationDurationMs;
        public int CharacterBoostProgressAnimationDurationMs;
        public int StartMiniGameDelayMs;
        public int EndMiniGameDelayMs;
        public float BcsUserOffsetRatio;
        public int MiniGameWheelRotationOptionsCount;
        public int MiniGameWheelLoopDurationMs;
        public int MiniGameSpinDelayMs;
        /// <summary>
        /// This is an array reference, so copying the config does not copy the array, and both
        /// copies share it.
        /// </summary>
        public int[] MiniGameWheelMaxValueSectorsIds;
        public int MiniGameFollowersLimit;
        public int MiniGameExplosionsPoolLimit;
        public int GrandRewardWidgetLimit;
        public int MiniGameAmountOfSpinsWhenCounterHides;
        public int MiniGameMilestoneRewardsMaxCount;
        public int BingoWinAnimationFlyDurationMs;
        public int FinishVisibilityPercentage;
        public int SummaryRewardFlyOutDelayMs;
        public int SummaryAnnounceAnimationTimeMs;
        public int SummaryAnnouncesDelayMs;
        public float BcsMaximizedFinishVisiblePosition;
        public float BcsMaximizedFinishScrollDamping;
        public float BcsMaximizedFinishScrollResistance;
        public int MaxMilestonesOnScreen;
        public int MiniGameAdditionalLevelProgressMaxPercent;
    }
}
