/*
 * Holds tuning values for the trail feature as public fields, with one shared Default instance
 * filled in by an object initializer.
 */
namespace BB.Bingo.RoomModules.PlainTrail.Common.Models
{
    class PlainTrailConfig
    {
        /// <summary>
        /// Every reader of Default gets the same object, so assigning to one of its fields changes
        /// the value everywhere Default is used.
        /// </summary>
        public static readonly PlainTrailConfig Default = new PlainTrailConfig
        {
            CharacterProgressAnimationDurationMs = 3000,
            StartMiniGameDelayMs = 1000,
            EndMiniGameDelayMs = 1000,
            BcsUserOffsetRatio = 0.33f,
            GrandRewardWidgetLimit = 3,
            MiniGameMilestoneRewardsMaxCount = 3,
            FinishVisibilityPercentage = 10,
            BcsMaximizedFinishVisiblePosition = 0.97f,
            BcsMaximizedFinishScrollDamping = 4,
            BcsMaximizedFinishScrollResistance = 0,
            MaxMilestonesOnScreen = 0,
            BingoWinAnimationFlyDurationMs = 500
        };

        /// <summary>
        /// Fields ending in Ms are durations in milliseconds, such as the 3000, 1000 and 500 set in
        /// Default.
        /// </summary>
        public int CharacterProgressAnimationDurationMs;
        public int StartMiniGameDelayMs;
        public int EndMiniGameDelayMs;
        public float BcsUserOffsetRatio;
        public int GrandRewardWidgetLimit;
        public int MiniGameMilestoneRewardsMaxCount;
        /// <summary>
        /// This is an integer percent (10 in Default), while the Bcs values next to it are floats
        /// such as 0.97.
        /// </summary>
        public int FinishVisibilityPercentage;
        public float BcsMaximizedFinishVisiblePosition;
        public float BcsMaximizedFinishScrollDamping;
        public float BcsMaximizedFinishScrollResistance;
        public int MaxMilestonesOnScreen;
        public int BingoWinAnimationFlyDurationMs;
    }
}
