/*
 * Progress bar across a tier's obstacles. It lists all its obstacle views and the visible subset,
 * is set up from completed and total obstacle counts, and is positioned from an indent plus the
 * current obstacle's value and maximum. It advances through awaitable, cancellable animations and
 * shows, hides and lights a behind-screen placeholder.
 */
using BB.Bingo.RoomModules.ObstacleTrail.Common.Models;
using Monosyne.Scene.V3;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views
{
    internal interface IObstacleTrailProgressBarComponent
    {
        IReadOnlyList<IObstacleTrailProgressBarObstacleView> ProgressBarObstacleViews { get; }
        IEnumerable<IObstacleTrailProgressBarObstacleView> ProgressBarVisibleObstacleViews { get; }

        ContainerNode BehindScreenPlaceholder { get; }
        int MaxProgressBarObstacleCount { get; }
        Task ShowAppearanceProgressAsync();
        /// <summary>
        /// Counts arrive as ints, completedObstacles out of obstacleCount; the views factory's
        /// CreateTierContentViewAsync takes a showStartOfTier flag of the same name.
        /// </summary>
        void SetupProgressBar(int completedObstacles, int obstacleCount, bool showStartOfTier);

        Task FirstIncreaseProgressBarAsync(
            float progressBarSliderIndent,
            float duration,
            CancellationToken token);

        /// <summary>
        /// Synchronous counterpart to the animated updates; it takes floats, so partial progress
        /// within an obstacle can be placed.
        /// </summary>
        void SetPositionProgressBar(float progressBarSliderIndent, float obstacleValue, float obstacleMaxValue);

        /// <summary>
        /// Adds an isLast flag that FirstIncreaseProgressBarAsync lacks.
        /// </summary>
        Task UpdateProgressBarObstacleAsync(
            float progressBarSliderIndent,
            float duration,
            bool isLast,
            CancellationToken token);

        /// <summary>
        /// Takes the obstacle views and the obstacle models as separate read-only lists, plus a
        /// count limit and the current obstacle number.
        /// </summary>
        void SetupProgressBarObstacles(
            int maxFinishObstacleCount,
            IReadOnlyList<IObstacleTrailProgressBarObstacleView> progressBarObstaclesViews,
            IReadOnlyList<ObstacleTrailObstacleModel> progressBarObstacles,
            int currentObstacleNumber);

        void ShowCompleteCurrentObstacle(int completedObstacles, int obstacleCount);
        Task HideProgressAsync();
        void ShowBehindScreenLightAnimation();
        void HideBehindScreenLightAnimation();
    }
}
