/*
 * Holds the mini-game timing, limit and lookup-table settings as plain public fields, with a
 * static Default instance built by an object initializer. Fields with Ms in the name are
 * milliseconds. The four arrays pair aim progress values with rebound targets, goalkeeper states,
 * goalkeeper goal states and ball fly durations. Because the fields are writable, a change made
 * through Default is seen by every reader of Default.
 */
using System;

namespace BB.Bingo.RoomModules.WomenSoccer.Common.Models
{
    /// <summary>
    /// Mini-game timings and limits. Durations are in milliseconds.
    /// </summary>
    internal class WomenSoccerConfig
    {
        /// <summary>
        /// Fallback values. The lookup tables start empty, so code reading them must handle a
        /// zero-length array.
        /// </summary>
        public static readonly WomenSoccerConfig Default =
            new WomenSoccerConfig
            {
                EndMiniGameDelayMs = 1000,
                BingoWinAnimationFlyDurationMs = 500,
                TierMaxRewardsAmount = 3,
                MilestoneMaxRewardsAmount = 3,
                ReboundTargets = Array.Empty<WomenSoccerReboundTargetModel>(),
                GoalkeeperStates = Array.Empty<WomenSoccerGoalkeeperStateModel>(),
                GoalkeeperGoalStates = Array.Empty<WomenSoccerGoalkeeperGoalStatesModel>(),
                BallFlyDurations = Array.Empty<WomenSoccerBallFlyDurationModel>(),
                MiniGameDelayBeforeKickButtonActiveMs = 300,
                MiniGameProgressBarIncreaseAnimationDurationMs = 3000,
                MiniGameSummaryPopupRewardsMaxAmount = 8,
                MiniGameGateTargetsMaxAmount = 8,
                PreRoundMaximizedWidgetScrollDamping = 4.0f,
                PreRoundMaximizedWidgetScrollResistance = 0.0f
            };

        public int EndMiniGameDelayMs;

        public int BingoWinAnimationFlyDurationMs;

        public int TierMaxRewardsAmount;

        public int MilestoneMaxRewardsAmount;

        public WomenSoccerReboundTargetModel[] ReboundTargets;

        public WomenSoccerGoalkeeperStateModel[] GoalkeeperStates;

        public WomenSoccerGoalkeeperGoalStatesModel[] GoalkeeperGoalStates;

        public WomenSoccerBallFlyDurationModel[] BallFlyDurations;

        /// <summary>
        /// Default is 300 ms here, against 3000 ms for the progress bar increase animation.
        /// </summary>
        public int MiniGameDelayBeforeKickButtonActiveMs;

        public int MiniGameProgressBarIncreaseAnimationDurationMs;

        public int MiniGameSummaryPopupRewardsMaxAmount;

        public int MiniGameGateTargetsMaxAmount;

        /// <summary>
        /// Default damping is 4.0 and resistance is 0.0. These two are floats, not millisecond
        /// values.
        /// </summary>
        public float PreRoundMaximizedWidgetScrollDamping;

        public float PreRoundMaximizedWidgetScrollResistance;
    }
}
