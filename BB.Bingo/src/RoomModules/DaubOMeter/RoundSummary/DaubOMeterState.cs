/*
 * Runs the DaubOMeter step of the round summary. It builds a progress view inside the mod view,
 * shows the meter as it stood at round start, then animates it to the round-end data and exits
 * after a fixed delay. ShowModViewAsync has to run before OnEnteringAsync does its animation,
 * because only InitializeAsync creates _progressView, and both entry points stop early when it is
 * missing. TierNumber and Progress hold the tier and percent currently on screen; each animation
 * starts from them and overwrites them when it ends. When the provider reports a tier change, the
 * start tier's rewards fly out first and then the new tier's rewards table replaces them.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Extentions;
using BB.Bingo.Common.Models.Mods.DaubOMeter;
using BB.Bingo.Common.Sounds;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.Factories;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.SimplePlayable;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomModules.DaubOMeter.Common;
using BB.Bingo.RoomModules.DaubOMeter.Common.Models;
using BB.Bingo.RoomModules.DaubOMeter.FeatureBar.Views;
using BB.Features.Models.Rewards;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Renderers;
using BB.Bingo.RoomModules.DaubOMeter.RoundSummary.Views;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.DaubOMeter.RoundSummary
{
    internal class DaubOMeterState : SimplePlayableStateBase
    {
        private readonly IDaubOMeterViewsFactory _daubOMeterViewsFactory;
        private readonly IDaubOMeterInfoProvider _daubOMeterModuleInfoProvider;
        private readonly IDaubOMeterAnimator _daubOMeterAnimator;
        private readonly IBingoSoundPlayer _daubOMeterSoundPlayer;
        private readonly IDaubOMeterRewardsTableViewFactory _rewardsTableViewFactory;

        /// <summary>
        /// Builds the rewards animator from the progress view, the wrapper and the frame pulse;
        /// InitializeAsync invokes it, so _rewardsAnimator stays null until then.
        /// </summary>
        private readonly Func<IDaubOMeterProgressView, IDaubOMeterWrapperView, IFramePulse,
            IDaubOMeterRoundSummaryRewardsAnimator> _daubOMeterRoundSummaryRewardsAnimatorFactory;

        private IDaubOMeterRoundSummaryRewardsAnimator _rewardsAnimator;
        private IDaubOMeterWrapperView _daubOMeterModView;

        private IDaubOMeterProgressView _progressView;


        /// <summary>
        /// Set only by the first step of the tier-change flow in OnEnteringAsync, ahead of the
        /// ShowRewardsAsync step that reads it; without a tier change it keeps its default.
        /// </summary>
        private DaubOMeterRewardsTableParameters _rewardsParameters;

        public DaubOMeterState(RoundSummaryStateParameters parameters, IUiFactory uiFactory,
            IModsSummaryViewFactory modsSummaryViewFactory, IFeatureModsSoundPlayerProvider modModsSoundPlayerProvider,
            IDaubOMeterViewsFactory daubOMeterViewsFactory, IDaubOMeterInfoProvider daubOMeterModuleInfoProvider,
            IDaubOMeterAnimator daubOMeterAnimator, IRoundSummaryCollectItemsHandler[] itemsHandlers,
            IDaubOMeterRewardsTableViewFactory rewardsTableViewFactory,
            Func<IDaubOMeterProgressView, IDaubOMeterWrapperView, IFramePulse,
                IDaubOMeterRoundSummaryRewardsAnimator> daubOMeterRoundSummaryRewardsAnimatorFactory)
            : base(parameters, uiFactory, modsSummaryViewFactory, modModsSoundPlayerProvider, itemsHandlers)
        {
            _daubOMeterViewsFactory = daubOMeterViewsFactory;
            _daubOMeterModuleInfoProvider = daubOMeterModuleInfoProvider;
            _daubOMeterRoundSummaryRewardsAnimatorFactory = daubOMeterRoundSummaryRewardsAnimatorFactory;
            _daubOMeterAnimator = daubOMeterAnimator;
            // The sound player is resolved for the DaubOMeter mod and handed to each progress fill
            // action.
            _daubOMeterSoundPlayer =
                modModsSoundPlayerProvider.Provide(BingoModifiers.DaubOMeter);

            _rewardsTableViewFactory = rewardsTableViewFactory;
        }

        public override int Order => 3;
        protected override BingoModifiers Mod => BingoModifiers.DaubOMeter;

        /// <summary>
        /// InitializeView seeds these from the start data, and the tier and fill animations below
        /// update them.
        /// </summary>
        private int TierNumber { get; set; }
        private int Progress { get; set; }

        private bool IsProgressLoaded => _progressView != null;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();

            // Also covers a cancelled InitializeAsync, which leaves no progress view; the state
            // still exits if a mod view exists.
            if (CancellationToken.IsCancellationRequested || !IsProgressLoaded)
            {
                if (ModView != null)
                {
                    DoExit();
                }

                return;
            }

            var flow = new Flow(CancellationToken, "ShowDaubOMeterProgressFlow");
            var progressData = _daubOMeterModuleInfoProvider.RoundData;
            var startData = _daubOMeterModuleInfoProvider.StartData;

            // The tier step animates up to the new tier, flies out the start tier's rewards and
            // then swaps in the new tier's table. It sets TierNumber to progressData.tier, so
            // UpdateViewAnimatedAsync below skips its own tier branch and only fills from 0 to the
            // new percent.
            if (_daubOMeterModuleInfoProvider.TierUpdated)
            {
                flow
                    .WithVoid(() => { _rewardsParameters = GetRewardViewParameters(); })
                    .WithTask(() => UpdateTierAnimatedAsync(progressData.tier))
                    .WithTask(() => ShowRewardsAsync(startData.currentTier.GetRewardsModels()))
                    .WithTask(() => SetRewardsAsync(progressData.currentTier.GetRewardsModels()))
                    .WithVoid(() => { _progressView.StartRewardsAnimation(); });
            }

            flow
                .WithTask(() => UpdateViewAnimatedAsync(progressData))
                .WithTask(WaitStepEndTimerAsync);

            await flow.Run();

            DoExit();
        }

        protected override async Task ShowModViewAsync()
        {
            await InitializeAsync();

            if (CancellationToken.IsCancellationRequested || !IsProgressLoaded)
            {
                return;
            }

            var startData = _daubOMeterModuleInfoProvider.StartData;
            InitializeView(startData);

            // After a tier change the table starts empty, because the start tier's rewards are
            // flown out and the new tier's table is set later in OnEnteringAsync.
            var rewards = !_daubOMeterModuleInfoProvider.TierUpdated
                ? startData.currentTier.GetRewardsModels()
                : Array.Empty<RewardModel>();

            await new Flow(CancellationToken, "ShowDaubOMeterStateViewFlow")
                .WithTask(() => SetRewardsAsync(rewards))
                .WithVoid(StateView.Static)
                .WithVoid(ModView.Play)
                .WithTask(() => ShowViewAnimatedAsync(startData))
                .Run();
        }

        /// <summary>
        /// Rewards fly one at a time, each awaited before the next, and the loop stops early on
        /// cancellation or when no progress view exists.
        /// </summary>
        protected override async Task ShowRewardsAsync(IReadOnlyCollection<RewardModel> rewards)
        {
            foreach (var reward in rewards)
            {
                await _rewardsAnimator.PlayAccuredFlyRewardAnimationAsync(reward, View,
                    RoundSummaryContext, _rewardsParameters, CancellationToken);

                if (CancellationToken.IsCancellationRequested || !IsProgressLoaded)
                {
                    return;
                }
            }
        }

        private async Task InitializeAsync()
        {
            // On cancellation nothing is built and _progressView stays null, which the callers
            // read as not loaded.
            var progressViewResult = await _daubOMeterViewsFactory.CreateSummaryProgressViewAsync(CancellationToken);

            if (progressViewResult.IsCancelled)
            {
                return;
            }

            _progressView = progressViewResult.Result;
            _daubOMeterModView = new DaubOMeterWrapperView(ModView);
            // The progress view is fitted into the mod view's placeholder with uniform stretch.
            _daubOMeterModView.ProgressViewPlaceHolder.AddWithScaling(_progressView, StretchMode.Uniform);

            _rewardsAnimator =
                _daubOMeterRoundSummaryRewardsAnimatorFactory.Invoke(_progressView, _daubOMeterModView, FramePulse);

            // The text reads as collected when the tier changed and as almost there otherwise.
            var textState = _daubOMeterModuleInfoProvider.TierUpdated
                ? DaubOMeterSummaryProgressTextState.CollectedProgress
                : DaubOMeterSummaryProgressTextState.AlmostThere;

            _daubOMeterModView.SetTextState(textState);
        }

        private void InitializeView(DaubOMeterDataModel model)
        {
            // The percent is derived from the start tier and raw progress and becomes the baseline
            // for later fills.
            TierNumber = model.tier;
            Progress = model.currentTier.GetProgressPercent(model.progress);

            _progressView.InitializeView(TierNumber, Progress);
        }

        /// <summary>
        /// Takes the tier text's outline and fill colors and the rewards placeholder size, which is
        /// passed for both size arguments; CreateRewardsTableAsync builds the same values for each
        /// new table.
        /// </summary>
        private DaubOMeterRewardsTableParameters GetRewardViewParameters()
        {
            var placementRect = _progressView.RewardsTablePlaceholder.BoundingRect;
            var placeholderSize = placementRect.Size();
            var tierTextColor = _progressView.TierText.TransformModel.Color;

            var parameters = new DaubOMeterRewardsTableParameters(
                _progressView.TierText.GetOutlineLayersColors(),
                tierTextColor,
                placeholderSize,
                placeholderSize);
            return parameters;
        }

        private Task WaitStepEndTimerAsync()
        {
            // Closing pause before DoExit, which stops early if the token is cancelled.
            return MonosyneTimer.WaitSafeAsync(DaubOMeterConstants.RounsSummaryStateCompleteDelayMs, FramePulse, CancellationToken);
        }

        /// <summary>
        /// Does its work synchronously and returns a completed task so it can serve as a task step
        /// in the flow.
        /// </summary>
        private Task ShowViewAnimatedAsync(DaubOMeterDataModel model)
        {
            _progressView.ChangeMarkerStateByProgress(model.currentTier.GetProgressPercent(model.progress));
            _progressView.Show(model.currentTier.GetProgressPercent(model.progress));
            _progressView.SetArrowToTierPoint(model.tier);

            return TaskUtils.CompletedTask;
        }

        private async Task UpdateViewAnimatedAsync(DaubOMeterDataModel progressData)
        {
            var progress = progressData.currentTier.GetProgressPercent(progressData.progress);
            // A round tier above the displayed one, for example 3 against a displayed 2, first
            // fills to the maximum, plays the tier change and sets the new tier's rewards before
            // filling to the new percent.
            if (progressData.tier > TierNumber)
            {
                await UpdateTierAnimatedAsync(progressData.tier);

                var rewards = progressData.currentTier.GetRewardsModels();
                await SetRewardsAsync(rewards);

                _progressView.StartRewardsAnimation();
            }

            await UpdateProgressAnimatedAsync(progress);
        }

        private async Task UpdateTierAnimatedAsync(int tier)
        {
            // Only the animation target is capped at MaxTier; TierNumber takes the uncapped tier,
            // so the comparison in UpdateViewAnimatedAsync uses the real value.
            var tierToUpdate = Math.Min(DaubOMeterConstants.MaxTier, tier);

            // The meter fills to the maximum first, so the tier change starts from a full bar.
            await UpdateProgressAnimatedAsync(DaubOMeterConstants.MaxProgressValue);

            await _daubOMeterAnimator.PlayDefaultUpdateTierAnimationAsync(_progressView, TierNumber,
                tierToUpdate);

            // After a tier change the bar counts again from empty.
            Progress = 0;
            TierNumber = tier;
        }

        private async Task UpdateProgressAnimatedAsync(int toProgress, bool onlyText = false)
        {
            // The marker expands only when leaving zero: after a tier change Progress is 0, so
            // filling to 40 expands it first, while a fill from 40 to 70 does not.
            if (Progress == 0 && toProgress > 0)
            {
                _progressView.ProgressMarker.Expand();
            }

            var action = new DaubOMeterFillProgressAction(Progress, toProgress,
                _progressView.ProgressMarker, _progressView.ProgressBar,
                _daubOMeterSoundPlayer, onlyText);

            await action.StartActionAsync(FramePulse, CancellationToken);

            // The stored value and the view are set to the target only after the fill action has
            // finished.
            Progress = toProgress;

            _progressView.SetProgress(Progress, onlyText);
        }

        private async Task SetRewardsAsync(RewardModel[] rewards)
        {
            var rewardsTableResult = await CreateRewardsTableAsync(rewards);
            // If creating the table is cancelled, the current table stays in place.
            if (rewardsTableResult.IsCancelled)
            {
                return;
            }

            var tableView = rewardsTableResult.Result;

            _progressView.SetRewardsTable(tableView);
        }

        private Task<OperationResult<IDaubOMeterRewardsTableView>> CreateRewardsTableAsync(
            RewardModel[] rewards)
        {
            // Sizes the table to the progress view's rewards placeholder and styles it with the
            // tier text's colors.
            var placementRect = _progressView.RewardsTablePlaceholder.BoundingRect;
            var placeholderSize = placementRect.Size();
            var tierTextColor = _progressView.TierText.TransformModel.Color;

            var parameters = new DaubOMeterRewardsTableParameters(
                _progressView.TierText.GetOutlineLayersColors(),
                tierTextColor,
                placeholderSize,
                placeholderSize);

            return _rewardsTableViewFactory.CreateAsync(rewards, parameters, CancellationToken);
        }
    }
}
