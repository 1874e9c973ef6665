/*
 * Runs the round-summary step that adds the minigame's flames to the egg progress bar. On
 * entering, it builds the egg reward summary view and a progress bar inside that view's
 * placeholder, stopping early on cancellation. It then runs a Flow with two paths. When the bar
 * value plus flames reaches the bar size, the bar is filled, a big-win action plays and the
 * progress-bar rewards are shown once the view raises ReadyToShowRewards. Otherwise the bar
 * animates a capped increase. Afterwards the provider's badge gets the summed flames and the state
 * exits; exiting hides the frame view.
 */
using BB.Assets;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Commands.ShowRewards;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.Hammer.Common;
using BB.Bingo.RoomModules.Hammer.Common.Models;
using BB.Bingo.RoomModules.Hammer.MiniGame.Views;
using BB.Bingo.RoomModules.Hammer.RoundSummary.Views;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Utils;
using Monosyne;
using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Hammer.RoundSummary
{
    internal class HammerEggWinState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        private readonly IHammerInfoProvider _hammerModuleInfoProvider;
        private readonly IHammerViewsFactory _hammerViewsFactory;

        /// <summary>
        /// Builds the command that renders reward lists; ShowRewardsAsync calls it with the base
        /// state's View and RoundSummaryContext.
        /// </summary>
        private readonly Func<IRoundSummaryView, RoundSummaryContext, RoundSummaryShowRewardsListsCommand> _createShowRewardsListsCommandFunc;

        private IHammerEggRewardSummaryView _modView;
        private IHammerProgressBarComponent _eggProgressBar;

        public HammerEggWinState(RoundSummaryStateParameters parameters, IUiFactory uiFactory,
            IRoundSummaryCollectItemsHandler[] itemsHandlers, IHammerInfoProvider hammerModuleInfoProvider,
            IHammerViewsFactory hammerViewsFactory,
            Func<IRoundSummaryView, RoundSummaryContext, RoundSummaryShowRewardsListsCommand> createShowRewardsListsCommandFunc)
            : base(parameters, uiFactory, itemsHandlers)
        {
            _hammerModuleInfoProvider = hammerModuleInfoProvider;
            _hammerViewsFactory = hammerViewsFactory;
            _createShowRewardsListsCommandFunc = createShowRewardsListsCommandFunc;
        }

        /// <summary>
        /// One above HammerLadderWinState's 13; HammerStatesFactory also yields the ladder state
        /// before this one.
        /// </summary>
        public override int Order => 14;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();

            var modViewResult = await _hammerViewsFactory.CreateHammerEggRewardSummaryViewAsync(CancellationToken);

            // When view creation was cancelled there is no view to release, so the state calls
            // DoFinish instead of the DoExit used by the later bail-outs.
            if (modViewResult.IsCancelled)
            {
                DoFinish();
                return;
            }

            _modView = modViewResult.Result;

            // Cancellation can arrive after the view was created; the view is then disposed before
            // exiting.
            if (CancellationToken.IsCancellationRequested)
            {
                _modView.Dispose();
                DoExit();
                return;
            }

            StateView.SetView(_modView);

            var createBarProgressViewResult =
                await _hammerViewsFactory.CreateProgressBarComponentAsync(_modView.EggProgressBarPlaceholder, false, CancellationToken);

            // The token is checked as well as the result, because cancellation may be requested
            // after a creation that completed.
            if (createBarProgressViewResult.IsCancelled || CancellationToken.IsCancellationRequested)
            {
                _modView.Dispose();
                DoExit();
                return;
            }

            _eggProgressBar = createBarProgressViewResult.Result;

            var hammerModel = _hammerModuleInfoProvider.RoundModel.ProgressBarModel;
            var flames = _hammerModuleInfoProvider.MinigameModel.FlamesCount;

            // Example: bar value 3 and 4 flames give flamesTotal 7; this uncapped sum goes to the
            // Flow and to the badge even when it exceeds ProgressBarSize.
            var flamesTotal = hammerModel.ProgressBarValue + flames;

            // The pre-flame bar value is passed as the start point of the plain increase
            // animation.
            await CreateStateFlow(flamesTotal, hammerModel.ProgressBarValue).Run();

            _hammerModuleInfoProvider.UpdateBadgeValue(flamesTotal);

            DoExit();
        }

        protected override async Task OnExitingAsync()
        {
            await StateView.HideAsync();
            await base.OnExitingAsync();
        }

        /// <summary>
        /// willBoost is recomputed from the same models. For example, size 10 with value 6 and 2
        /// flames gives 8 &lt; 10, so the bar animates from 6 to Min(8, 10) = 8. Value 6 with 5
        /// flames gives 11 ≥ 10, so the bar jumps to 10 and the big-win action plays.
        /// </summary>
        private Flow CreateStateFlow(int flamesTotal, int currentValue)
        {
            var hammerModel = _hammerModuleInfoProvider.RoundModel.ProgressBarModel;
            var willBoost = hammerModel.ProgressBarValue + _hammerModuleInfoProvider.MinigameModel.FlamesCount
                            >= hammerModel.ProgressBarSize;

            // Starts as a completed task so the final await has something to wait on even if the
            // hide step has not replaced it.
            Task hideStateTask = Task.CompletedTask;

            // The subscription is made before the Flow runs, so a ReadyToShowRewards raised while
            // the view is hiding is still caught.
            Task waitReadyToShowRewardsEventTask = TaskUtils.FromEventSafe(a => _modView.ReadyToShowRewards += a,
                a => _modView.ReadyToShowRewards -= a, CancellationToken);

            // Steps paired with willBoost form the boosted path and the one paired with !willBoost
            // the plain path. The view's hide is started without awaiting, the event and rewards
            // are awaited while it runs, and the hide task is awaited last.
            return new Flow(CancellationToken, nameof(HammerEggWinState) + " Flow")
                .WithVoid(() => _eggProgressBar.SetProgress(hammerModel.ProgressBarSize), willBoost)
                .WithTask(StateView.ShowAsync)
                .WithTask(_modView.ShowAsync)
                .WithTask(() => _eggProgressBar.GetBigWinAction().StartActionAsync(FramePulse), willBoost)
                .WithTask(() => _eggProgressBar.GetIncreaseProgressAction(currentValue,
                        Math.Min(flamesTotal, hammerModel.ProgressBarSize)).StartActionAsync(FramePulse), !willBoost)// Wait without boost cause FX depends on it
                .WithVoid(() => hideStateTask = _modView.HideAsync())
                .WithTask(() => waitReadyToShowRewardsEventTask)
                .WithTask(ShowRewardsAsync, willBoost)
                .WithTask(() => hideStateTask);
        }

        private Task ShowRewardsAsync()
        {
            // The rewards come from the progress bar model, not from the state parameters built by
            // HammerStatesFactory.
            var command = _createShowRewardsListsCommandFunc(View, RoundSummaryContext);
            var rewards = _hammerModuleInfoProvider.RoundModel.ProgressBarModel.Rewards;
            return command.ExecuteAsync(_modView.RewardsListPlaceholder, rewards,
                FramePulse, RoundSummaryShowRewardsCommandConfig.Default, CancellationToken);
        }
    }
}
