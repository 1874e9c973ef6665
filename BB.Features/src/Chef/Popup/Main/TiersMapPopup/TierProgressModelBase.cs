/*
 * Holds the start and end progress and points of one progress step. Its helpers enforce a minimum
 * visible movement and a minimum animation duration.
 */
namespace BB.Features.Chef.Popup.Main.TiersMapPopup
{
    using System;
    using Models.Rewards;

    internal abstract class TierProgressModelBase
    {
        protected const int MinProgressPace = 50;
        private const int MinAnimationDurationMs = 600;
        private const int MinProgressAnimationPercents = 3;

        public readonly RewardModel Reward;

        public readonly int StartPoints;
        public readonly float StartProgress;
        public readonly int EndPoints;
        public readonly float EndProgress;

        protected TierProgressModelBase(RewardModel reward, float startProgress, float endProgress, int startPoints, int endPoints)
        {
            Reward = reward;
            EndPoints = endPoints;
            EndProgress = endProgress;
            StartProgress = startProgress;
            StartPoints = startPoints;
        }

        protected static float AdjustStartProgress(float startProgress, float endProgress)
        {
            // For start 40 and end 41, the move becomes 3 and the start becomes 38. For start 0
            // and end 1, the start is clamped at 0.
            var progressToMove = Math.Max(endProgress - startProgress, MinProgressAnimationPercents);
            return Math.Max(endProgress - progressToMove, 0);
        }

        protected static float AdjustEndProgress(float startProgress, float endProgress)
        {
            var progressToMove = Math.Max(endProgress - startProgress, MinProgressAnimationPercents);
            // For start 98 and end 99, start plus 3 is 101, which is capped to 100.
            return Math.Min(startProgress + progressToMove, 100);
        }

        protected int CalculateAnimationDuration()
        {
            var progress = EndProgress - StartProgress;
            // The pace is 600 divided by the percent moved, but at least 50 ms per percent, and
            // the result is at least 600 ms. For 4 percent, the pace is 150 and the duration is
            // 600 ms. For 30 percent, the pace of 20 is raised to 50, giving 1500 ms.
            var mediumPoints = MinAnimationDurationMs / progress;
            mediumPoints = Math.Max(mediumPoints, MinProgressPace);
            return (int)Math.Max(progress * mediumPoints, MinAnimationDurationMs);
        }
    }
}
