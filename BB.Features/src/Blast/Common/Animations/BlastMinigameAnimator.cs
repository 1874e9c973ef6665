/*
 * Runs the Blast minigame's reward-fly and cell-shake animations, each as a cancellable task.
 * MoveExtraPickAsync and ShakeBushesAsync build Monosyne action trees and start them through
 * ActionUtils.StartActionAsync, driven by the popup's FramePulse and the caller's token.
 * MoveRewardAsync instead awaits a fly container from the view factory and lets that view run its
 * own FlyAsync. Both reward-moving methods use the popup's FlyContainerNode as the shared parent
 * for the moving view, and detach what they added when they finish.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Blast.Common.Factories;
using BB.Features.Blast.Common.Minigame;
using BB.Features.Blast.Common.Minigame.Components;
using BB.Features.Blast.Common.Minigame.Views;
using BB.Features.DiceMetaChallange.Minigame.Common;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using System;
using System.Linq;

namespace BB.Features.Blast.Common.Animations
{
    /// <summary>
    ///     Represents a class for working with mini-game animations
    /// </summary>
    internal class BlastMinigameAnimator : IBlastMinigameAnimator
    {
        /// <summary>
        /// Used only by MoveRewardAsync, to create a fly container for each rewarded cell.
        /// </summary>
        private readonly IBlastViewFactory _blastViewFactory;

        public BlastMinigameAnimator(IBlastViewFactory blastViewFactory)
        {
            _blastViewFactory = blastViewFactory;
        }

        /// <summary>
        /// The steps run in order: wait, move the reward view into the container, then move along a
        /// curve, rotate and scale at the same time, then fade out alongside the currency panel
        /// action, and finally clean up.
        /// </summary>
        public Task MoveExtraPickAsync(ICellComponent cellComponent, IBlastMinigamePopupView minigamePopupView,
            BlastMinigameAnimationConfig config, CancellationToken cancellationToken)
        {
            var moveContainer = minigamePopupView.FlyContainerNode;
            // Snapshot taken before any action runs, so the last step can undo the move, rotation
            // and scale on the shared container.
            var moveContainerInitialTransform = moveContainer.TransformModel.Clone();
            // The start is the cell content's local position used as is, while the end is
            // converted into moveContainer's coordinates.
            var bushesPosition = cellComponent.Content.TransformModel.Position;
            var extraPickAreaPosition =
                minigamePopupView.ExtraPickFlyTargetNode.CalculateRelativePosition(moveContainer);
            // The control point is derived from both end points with factor 0.6 and shapes the
            // arc; changing the factor reshapes the flight path.
            var controlPoint =
                BezierMovementActionUtils.CalculateIntermidiatePoint(bushesPosition, extraPickAreaPosition, 0.6f);

            // Shared by both closures, so the final step removes the same view the cut step added;
            // it stays null until that step runs.
            IContentView rewardView = null;

            return ActionUtils.StartActionAsync(new Sequence(
                new EmptyIntervalAction(config.ExtraPickFlyDelayMs),
                new FuncAction(() =>
                {
                    // Cutting waits until after the delay, so the reward stays visible in the cell
                    // until the flight begins.
                    rewardView = cellComponent.CutRewardView();
                    moveContainer.AddChild(rewardView);
                }),
                new Parallel(
                    new QuadraticBezierMoveAction(
                        moveContainer,
                        config.ExtraPickFlyDurationMs,
                        bushesPosition,
                        controlPoint,
                        extraPickAreaPosition),
                    ActionHelpers.GetRotateAction(moveContainer, config.ExtraPickFlyRotationAngle, config.ExtraPickFlyDurationMs),
                    ActionHelpers.GetScaleAction(moveContainer, new Vector2D(config.ExtraPickFlyScale, config.ExtraPickFlyScale),
                        config.ExtraPickFlyDurationMs),
                    new FuncAction(cellComponent.ShowRevealedItem)
                ),
                new Parallel(
                    new FadeOutAction(moveContainer, config.ExtraPickFadeOutDurationMs),
                    minigamePopupView.GetCurrencyPanelAction()
                ),
                new FuncAction(() =>
                {
                    // Restoring the transform returns the shared container to its start point,
                    // size and angle, ready for the next fly.
                    moveContainer.RemoveChild(rewardView);
                    moveContainer.TransformModel.Apply(moveContainerInitialTransform);
                })
            ), minigamePopupView.FramePulse, cancellationToken);
        }

        /// <summary>
        /// Each cell gets its own sequence of a random wait followed by a Shake call, and all
        /// sequences run in parallel, so the task ends after the longest wait.
        /// </summary>
        public Task ShakeBushesAsync(IBlastMinigamePopupView minigamePopupView, BlastMinigameAnimationConfig config,
            CancellationToken cancellationToken)
        {
            var random = new Random();
            return ActionUtils.StartActionAsync(new Parallel(minigamePopupView.Cells.Select(c =>
                {
                    // Random.Next excludes the upper bound: min 100 and max 300 give 100 to 299,
                    // equal values give min, and min above max throws ArgumentOutOfRangeException.
                    var randomDelay = random.Next(config.ShakeCellsMinDelayMs, config.ShakeCellsMaxDelayMs);
                    return new Sequence(
                        new EmptyIntervalAction(randomDelay),
                        new FuncAction(c.Shake));
                })
                .ToList(
                    minigamePopupView.Cells
                        .Count)), minigamePopupView.FramePulse, cancellationToken);
        }

        /// <summary>
        /// The reward view travels inside a freshly created fly container rather than in the shared
        /// container itself.
        /// </summary>
        public async Task MoveRewardAsync(ICellComponent cellComponent, IBlastMinigamePopupView minigamePopupView, CancellationToken cancellationToken)
        {
            var operationResult = await _blastViewFactory.CreateRewardFlyContainerViewAsync(cancellationToken);
            // Nothing has been created or attached yet, so there is nothing to clean up.
            if (operationResult.IsCancelled)
            {
                return;
            }
            var flyContainerView = operationResult.Result;
            // The token can be cancelled after the factory returns; the view is not attached yet,
            // so disposing it is enough.
            if (cancellationToken.IsCancellationRequested)
            {
                flyContainerView.Dispose();
                return;
            }
            var moveContainer = minigamePopupView.FlyContainerNode;
            moveContainer.AddChild(flyContainerView);
            
            // Runs after attaching, and places the container content over the cell so the flight
            // starts from the cell.
            flyContainerView.Content.TransformModel.Position =
                cellComponent.Content.CalculateRelativePosition(flyContainerView.Content);
            
            // From here the reward view belongs to the fly container, and the cell no longer shows
            // it even if the fly fails.
            var clonedRewardView = cellComponent.CutRewardView();
            flyContainerView.SetRewardView(clonedRewardView);
            
            try
            {
                // FlyAsync receives no token, so cancellation does not stop a flight that has
                // already started.
                await flyContainerView.FlyAsync();
            }
            finally
            {
                // The fly view is detached and disposed after flying, even if the fly fails.
                moveContainer.RemoveChild(flyContainerView);
                flyContainerView.Dispose();
            }
        }
    }
}
