/*
 * Declares the animation flows of the obstacle trail mini game, each an awaitable, cancellable
 * Task. All but one drive an IObstacleTrailTierContentView using the trail's level, obstacle and
 * mini-game models; the tooltip flow works on a single progress bar obstacle view. The flows cover
 * the inventory, starting, updating and finishing a tier, completing an obstacle, progress that
 * does not complete it, uncompleted progress and the next completed-obstacle tooltip.
 */
using BB.Bingo.RoomModules.ObstacleTrail.Common.Models;
using BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views;
using BB.Features.Models.Rewards;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.ObstacleTrail.Common
{
    internal interface IObstacleTrailAnimator
    {
        /// <summary>
        /// Takes the inventory as a mutable Dictionary&lt;int, int&gt; and remainingObstacles as an
        /// IList, unlike the read-only dictionaries of the obstacle flows, so an implementation may
        /// change the collections the caller passes.
        /// </summary>
        Task RunInventoryFlowAsync(
            IObstacleTrailTierContentView view,
            ObstacleTrailMiniGameModel model,
            IList<ObstacleTrailObstacleModel> remainingObstacles,
            Dictionary<int, int> inventoryTools,
            CancellationToken token);

        Task RunFinishTierFlowAsync(
            int tierId,
            IObstacleTrailTierContentView tierContentView,
            IReadOnlyList<RewardModel> rewards,
            CancellationToken token);

        Task RunStartTierFlowAsync(
            IObstacleTrailTierContentView tierContentView,
            ObstacleTrailLevelModel currentLevel,
            ObstacleTrailGameModel currentTrail,
            CancellationToken token);

        /// <summary>
        /// Receives the widest state: the obstacle and its completion model, the remaining list,
        /// the progress duration in milliseconds, and two flags for whether this obstacle is the
        /// last or the starting one; the inventory is read-only here.
        /// </summary>
        Task RunObstacleCompleteFlowAsync(
            IObstacleTrailTierContentView tierContentView,
            ObstacleTrailLevelModel currentLevel,
            ObstacleTrailObstacleModel obstacle,
            ObstacleTrailCompleteObstacleModel completeObstacle,
            IList<ObstacleTrailObstacleModel> remainingObstacles,
            ObstacleTrailMiniGameModel model,
            ObstacleTrailGameModel currentTrail,
            int progressDurationMs,
            bool isLastObstacle,
            bool isStartingObstacle,
            IReadOnlyDictionary<int, int> inventoryTools,
            CancellationToken token);

        /// <summary>
        /// Counterpart for progress that does not complete the current obstacle; it takes a
        /// millisecond duration just like RunObstacleCompleteFlowAsync.
        /// </summary>
        Task RunObstacleNotFullProgressFlowAsync(
            IObstacleTrailTierContentView tierContentView,
            ObstacleTrailGameModel currentTrail,
            ObstacleTrailMiniGameModel model,
            ObstacleTrailObstacleModel currentObstacle,
            IReadOnlyDictionary<int, int> inventoryTools,
            int progressDurationMs,
            CancellationToken token);

        /// <summary>
        /// Takes both the obstacle just handled and the next one, together with the current level.
        /// </summary>
        Task RunUpdateTierFlowAsync(
            IObstacleTrailTierContentView tierContentView,
            ObstacleTrailObstacleModel obstacle,
            ObstacleTrailObstacleModel nextObstacle,
            ObstacleTrailLevelModel currentLevel,
            CancellationToken token);

        Task RunUncompletedProgressFlowAsync(
            IObstacleTrailTierContentView tierContentView,
            CancellationToken token);

        /// <summary>
        /// The only flow given a progress bar obstacle view rather than the tier content view, so
        /// it also receives its own Monosyne.IFramePulse; the tier content view exposes one as
        /// FramePulse.
        /// </summary>
        Task RunShowNextCompletedObstacleTooltipFlowAsync(
            IObstacleTrailProgressBarObstacleView obstacleBarView,
            Monosyne.IFramePulse framePulse,
            CancellationToken token);
    }
}
