/*
 * Drives the mini-game progress bar. It flies a won-points label toward the bar, then animates the
 * fill from the old points to the new ones and plays milestone win and tier completion animations.
 * The bar is split into equal segments, one per milestone of the current tier, and points map into
 * that range through each milestone's relative progress. Milestone crossing state is set in the
 * constructor and advanced step by step during the fill. That state is the current index, the
 * segment end to pass, and whether the last milestone is reached, and it carries over between
 * calls.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.WomenSoccer.Common;
using BB.Bingo.RoomModules.WomenSoccer.Common.Models;
using BB.Bingo.RoomModules.WomenSoccer.MiniGame.Views;
using BB.Bingo.Room.Modules.Features.FlyAnimator;
using BB.Utils;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Utils;
using BB.MonosyneExt.Utils;
using Monosyne.UI.Actions;
using Core;


namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame.Units
{
    internal class WomenSoccerProgressBarUnit : IWomenSoccerProgressBarUnit
    {
        private readonly IWomenSoccerViewsFactory _womenSoccerViewsFactory;
        private readonly WomenSoccerMiniGameModel _miniGameModel;
        private readonly IWomenSoccerMiniGameProgressBarComponent _progressBarComponent;
        private readonly IItemFlyAnimator _flyAnimator;
        private readonly float _milestonesDistance;
        private readonly int _increaseAnimationDurationMs;

        /// <summary>
        /// Holds the win animation of the most recently crossed milestone so
        /// ShowProgressIncreasingAnimationAsync can await it before returning.
        /// </summary>
        private Task _flyRewardsAnimationTask = Task.CompletedTask;

        private int _currentMilestoneIndex;
        private float _currentMilestoneProgressValue;
        private bool _onLastMilestone;

        public WomenSoccerProgressBarUnit(IWomenSoccerViewsFactory womenSoccerViewsFactory,
                                          IWomenSoccerMiniGameProgressBarComponent progressBarComponent,
                                          IItemFlyAnimator flyAnimator,
                                          WomenSoccerMiniGameModel miniGameModel,
                                          WomenSoccerConfig config)
        {
            _womenSoccerViewsFactory = womenSoccerViewsFactory;
            _miniGameModel = miniGameModel;
            _progressBarComponent = progressBarComponent;
            _flyAnimator = flyAnimator;

            _increaseAnimationDurationMs = config.MiniGameProgressBarIncreaseAnimationDurationMs;

            // Index of the first milestone not yet completed; -1 when all are completed, which
            // CheckIfOnLastMilestone treats as being on the last milestone.
            _currentMilestoneIndex = MilestoneModels.IndexOf(x => !x.Completed);
            // Each milestone owns an equal share of the bar; with 4 milestones each segment is
            // 0.25 wide.
            _milestonesDistance = 1f / MilestoneModels.Count;
            _onLastMilestone = CheckIfOnLastMilestone();
            _currentMilestoneProgressValue = CalculateCurrentMilestoneProgressValue();
        }

        private IReadOnlyList<WomenSoccerMilestoneModel> MilestoneModels => _miniGameModel.CurrentTier.Milestones;

        public async Task ShowTargetValueFlyAnimationAsync(Vector2D startFlyPosition, int wonPoints, CancellationToken token)
        {
            var flyTargetValueViewResult = await _womenSoccerViewsFactory
                .CreateGoalGatesFlyTargetValueViewAsync(_miniGameModel.CurrentTier.Number, wonPoints, token);

            // If creating the view was cancelled, there is no view to fly or dispose.
            if (flyTargetValueViewResult.IsCancelled)
                return;

            // The view is disposed when the method returns, after the fly animation ends or is
            // cancelled.
            using var flyTargetValueView = flyTargetValueViewResult.Result;

            if (token.IsCancellationRequested)
                return;

            var flyTargetValueAnimationParameters = new ItemFlyAnimationParameters(startFlyPosition,
                _progressBarComponent.FlyTargetValueFinishWorldPosition,
                flyTargetValueView.FlyItemDurationMs,
                Vector2D.One);

            await _flyAnimator.PlayFlyAnimationAsync(_progressBarComponent.FinishFlyTargetValueNode,
                flyTargetValueView,
                flyTargetValueAnimationParameters,
                token);
        }

        public async Task ShowProgressIncreasingAnimationAsync(int fromPoints, int toPoints, bool isTierCompleted, CancellationToken token)
        {
            // Interpolates the bar value linearly over the configured duration and calls
            // IncreaseProgress on each step with the target points, so milestones are checked
            // while the bar fills.
            var increasingAction = new InterpolateIntervalAction<float>().WithParameters(
                    _increaseAnimationDurationMs,
                    GetProgressValue(fromPoints),
                    GetProgressValue(toPoints),
                    MathHelper.LinearFloatInterpolationDelegate)
                .WithAction(x => IncreaseProgress(x, toPoints));

            // Steps are driven by the bar component's frame pulse.
            await increasingAction.StartActionAsync(_progressBarComponent.FramePulse, token);

            if (token.IsCancellationRequested)
                return;

            if (isTierCompleted)
            {
                await _progressBarComponent.ShowCompletionAnimationAsync(_miniGameModel.IsBoostActive);

                if (token.IsCancellationRequested)
                    return;
            }

            // Waits for the last milestone win animation started by IncreaseProgress, so the call
            // ends only after milestone rewards have been shown.
            await _flyRewardsAnimationTask;
        }

        private float GetProgressValue(int points)
        {
            // Uses the first milestone that accepts the points and adds its index as whole
            // segments. Example: with 4 milestones, points halfway through the third give 0.25 *
            // (2 + 0.5) = 0.625. Points that no milestone accepts map to 0.
            for (var i = 0; i < MilestoneModels.Count; i++)
            {
                if (MilestoneModels[i].TryGetRelativeProgressValue(points, out var milestoneRelativeValue))
                {
                    return _milestonesDistance * (i + milestoneRelativeValue);
                }
            }

            return 0f;
        }

        private void IncreaseProgress(float progressValue, int goalPoints)
        {
            _progressBarComponent.SetProgress(progressValue);

            // A milestone is marked won only when the fill reaches its segment end and the target
            // points reach its goal. The last milestone is never marked here, and at most one
            // milestone is crossed per step.
            if (!_onLastMilestone &&
                progressValue >= _currentMilestoneProgressValue &&
                goalPoints >= MilestoneModels[_currentMilestoneIndex].GoalPoints)
            {
                var currentMilestoneView = _progressBarComponent.GetMilestoneView(MilestoneModels[_currentMilestoneIndex].Number);
                _flyRewardsAnimationTask = currentMilestoneView.SetWinStateAsync();

                _currentMilestoneIndex++;
                _onLastMilestone = CheckIfOnLastMilestone();
                _currentMilestoneProgressValue = CalculateCurrentMilestoneProgressValue();
            }
        }

        private bool CheckIfOnLastMilestone()
        {
            // An index of -1 means every milestone was completed at construction, which is treated
            // like being on the last one, so no win animation plays.
            return _currentMilestoneIndex < 0 || _currentMilestoneIndex == MilestoneModels.Count - 1;
        }

        private float CalculateCurrentMilestoneProgressValue()
        {
            // Returns the end of the current milestone's segment; for example, index 1 of 4
            // milestones gives 0.5.
            return _milestonesDistance * (_currentMilestoneIndex + 1);
        }
    }
}
