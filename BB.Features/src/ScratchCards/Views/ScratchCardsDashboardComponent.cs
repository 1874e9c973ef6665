/*
 * Drives the scratch-card dashboard: a gem balance label, a round counter, a milestone progress
 * bar, a last-round badge and two reward panels, all looked up by id under one root node at
 * construction. SetData applies a model at once. AnimateSetRoundDataAsync and AnimateProgressAsync
 * instead tween the bar through GetProgressAnimation, which runs the value interpolation in
 * parallel with an "increment" state change. AnimateSetLevelDataAsync swaps the rotation rewards
 * and the last-round badge depending on whether the model is on its last milestone or on round
 * one. Both reward panels are filled through the injected setup command.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Core.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using BB.Features.Rewards.Command;
using BB.Features.ScratchCards.Models;
using BB.Features.ScratchCards.ProgressMap.Models;
using BB.Features.Views.Components;
using BB.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Features.ScratchCards.Views {
    #region Public Api
    internal class ScratchCardsDashboardComponent : IScratchCardsDashboardComponent {
        #region Fields

        /// <summary>
        /// Fills a reward panel with reward views; the same command serves both the round panel and
        /// the rotation panel.
        /// </summary>
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        private readonly AbstractTextRendererNode _balanceText;
        private readonly ProgressBarNode _currentMilestoneProgressBar;
        private readonly AbstractTextRendererNode _roundText;
        private readonly IControlComponentHolder _lastRoundBadgeStates;
        private readonly IControlComponentHolder _progressStates;
        private readonly IControlComponentHolder _progressAnimationStates;
        private readonly IControlComponentHolder _roundStates;

        #endregion

        #region Construct

        public ScratchCardsDashboardComponent(AbstractNode rootNode, ISetupRewardsComponentCommand setupRewardsComponentCommand) {
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            _balanceText = rootNode.FindById<AbstractTextRendererNode>("tf_gems_amount");
            _currentMilestoneProgressBar = rootNode.FindById<ProgressBarNode>("progress");
            _roundStates = rootNode.FindById<IControlComponentHolder>("tf_round_cont");
            _roundText = rootNode.FindById<AbstractTextRendererNode>("tf_round");
            _lastRoundBadgeStates = rootNode.FindById<IControlComponentHolder>("last_round_badge");
            _progressStates = rootNode.FindById<IControlComponentHolder>("progress_cont");
            _progressAnimationStates = rootNode.FindById<IControlComponentHolder>("progress_anim");

            // The rotation panel is rebuilt only on round one, in AnimateSetLevelDataAsync; the
            // round panel is refilled on every round in SetRoundRewardsAsync.
            RotationRewardsComponent = new VisibleRewardsComponent(rootNode.FindById("event_reward"));
            RoundRewardsComponent = new VisibleRewardsComponent(rootNode.FindById("round_reward"));
        }

        #endregion

        #region Api

        public IVisibleRewardsComponent RotationRewardsComponent { get; }
        public IVisibleRewardsComponent RoundRewardsComponent { get; }

        public void SetData(ScratchCardsDataModel model) {
            SetBalance(model.InitialBalance);
            // Round label, e.g. CurrentRound 3 and TotalRounds 10 shows "3/10".
            _roundText.SetText(string.Format("{0}/{1}", model.CurrentRound, model.TotalRounds));
            SetProgress(model.RoundProgressValue, model.MilestoneProgress.Max);

            // On the last milestone the rotation rewards are hidden and the badge jumps to "idle";
            // nothing in SetData shows them again for a later model.
            if (model.IsLastMilestone) {
                RotationRewardsComponent.Hide(false);
                _lastRoundBadgeStates.ToState("idle");
            }
        }

        public void SetBalance(int balance) {
            _balanceText.ChangeText(balance.ToCommaSeparatedString());
        }

        public async Task AnimateProgressAsync(int progress, int progressDurationMs) {
            // Skips the tween when the bar already sits at the target within 0.00001, e.g. bar
            // value 40 and progress 40.
            if (Math.Abs(_currentMilestoneProgressBar.Numeric.Value - progress) < 0.00001f) {
                return;
            }
            // The tween starts from the bar's current value rather than zero, so successive calls
            // continue from where the bar stands; it runs on the bar's frame pulse without a
            // cancellation token.
            var startProgress = _currentMilestoneProgressBar.Numeric.Value;
            await GetProgressAnimation(v => {
                _currentMilestoneProgressBar.Numeric.Value = v;
            }, progressDurationMs, startProgress, progress).StartActionAsync(_currentMilestoneProgressBar.FramePulse, default(CancellationToken));
        }

        public async Task AnimateSetRoundDataAsync(ScratchCardsDataModel model, int progressDurationMs, CancellationToken cancellationToken) {
            SetBalance(model.InitialBalance);
            _roundText.SetText(string.Format("{0}/{1}", model.CurrentRound, model.TotalRounds));
            _roundStates.ToState("anim");
            // The bar is reset to 0 with the new milestone max before the flow, so the tween from
            // 0 matches what is on screen.
            SetProgress(0, model.MilestoneProgress.Max);
            var endProgressValue = model.RoundProgressValue;
            // The steps are queued in this order on a Flow bound to the token: the progress holder
            // moves to "next_round", the round rewards hide, are refilled for the active milestone
            // and show again, then the bar tweens from 0 to RoundProgressValue.
            await new Flow(cancellationToken, "AnimateSetRoundDataAsyncFlow")
                .WithTask(() => _progressStates.ToStateAsync("next_round"))
                .WithTask(() => RoundRewardsComponent.HideAsync())
                .WithTask(() => SetRoundRewardsAsync(model.MilestoneProgress, cancellationToken))
                .WithTask(() => RoundRewardsComponent.ShowAsync())
                .WithTask(() => GetProgressAnimation(v => {
                        _currentMilestoneProgressBar.Numeric.Value = v;
                    }, progressDurationMs, 0, endProgressValue).StartActionAsync(_currentMilestoneProgressBar.FramePulse, cancellationToken))
                .Run();
                
            // The bar is set to the exact final value afterwards, so the shown value does not
            // depend on where the last tween frame landed.
            SetProgress(model.RoundProgressValue, model.MilestoneProgress.Max);
            _progressStates.ToState("end_next_round");
        }

        public async Task AnimateSetLevelDataAsync(ScratchCardsModel data, CancellationToken cancellationToken) {
            // Hiding the rotation rewards and showing the badge run together and are both awaited.
            if (data.GameData.IsLastMilestone) {
                await Task.WhenAll(RotationRewardsComponent.HideAsync(), _lastRoundBadgeStates.ToStateAsync("show"));
            }

            // A model can be both on its last milestone and on round one; then the badge is shown
            // above and hidden again here. The return after cancellation skips the show animation
            // but leaves the rewards already set up.
            if (data.GameData.CurrentRound == 1) {
                await _setupRewardsComponentCommand.ExecuteAsync(RotationRewardsComponent, data.RotationRewards, cancellationToken);
                if (cancellationToken.IsCancellationRequested) { return; }
                await Task.WhenAll(_lastRoundBadgeStates.ToStateAsync("hide"), RotationRewardsComponent.ShowAsync());
            }
        }

        #endregion

        #region Helpers

        private Task SetRoundRewardsAsync(ProgressMapModel progress, CancellationToken cancellationToken) {
            // Takes the first Active milestone, or the last milestone when none is active; Last()
            // throws if Milestones is empty.
            var lastActiveMilestone = progress.Milestones.FirstOrDefault(m => m.State == ProgressMilestoneState.Active) ??
                                      progress.Milestones.Last();

            return _setupRewardsComponentCommand.ExecuteAsync(RoundRewardsComponent, lastActiveMilestone.ProgressBarRewardViews, cancellationToken);
        }

        /// <summary>
        /// Callers pass the duration in milliseconds. The value is interpolated linearly from start
        /// to end, and every change is passed to setValues.
        /// </summary>
        private AbstractIntervalAction GetProgressAnimation(Action<float> setValues, float duration, float start, float end) {
            var animation = new InterpolateIntervalAction<float>()
                .WithParameters(duration, start, end, MathHelper.LinearInterpolation);

            animation.ValueChange += setValues;


            var setStates = new FuncIntervalAction(() => { _progressAnimationStates.ToState("increment"); }, true);

            return new ParallelInterval(setStates, animation);
        }

        /// <summary>
        /// The bar range is 0 to progressMax, with progress as the current value.
        /// </summary>
        private void SetProgress(int progress, int progressMax) {
            _currentMilestoneProgressBar.Numeric.SetValues(0, progress, progressMax);
        }

        #endregion
    }
    #endregion
}
