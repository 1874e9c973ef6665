/*
 * Plays the coloring section of the round summary screen. It loads the coloring summary view,
 * places it in the frame, and runs one sequential flow. The flow shows the frame, fills the view
 * with the pre-round values, shows the won items, and replays any completed progress bars. It then
 * animates the bar to the current value, waits, and exits. Every exit path, including
 * cancellation, ends in DoExit so the state machine can move on.
 */
using System.Threading.Tasks;
using Core.Utils;
using BB.Assets;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.Factories;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomModules.Coloring.RoundSummary.Animations;
using BB.Bingo.RoomModules.Coloring.RoundSummary.Views;
using BB.Features.Models.Rewards;
using BB.MonosyneExt.Utils;
using BB.Utils;

namespace BB.Bingo.RoomModules.Coloring.RoundSummary
{
    internal class ColoringState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        private readonly ColoringStateParameters _parameters;
        private readonly IModsSummaryViewFactory _modsSummaryViewFactory;
        private readonly IColoringSummaryAnimator _coloringSummaryAnimator;
        /// <summary>
        /// Set once the summary view has loaded and used by both flows below.
        /// </summary>
        private IColoringSummaryView _modView;

        public ColoringState(ColoringStateParameters parameters,
            IUiFactory uiFactory,
            IRoundSummaryCollectItemsHandler[] itemsHandlers,
            IModsSummaryViewFactory modsSummaryViewFactory,
            IColoringSummaryAnimator coloringSummaryAnimator)
            : base(parameters, uiFactory, itemsHandlers)
        {
            _parameters = parameters;
            _modsSummaryViewFactory = modsSummaryViewFactory;
            _coloringSummaryAnimator = coloringSummaryAnimator;
        }

        public override int Order => 37;
        
        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();

            // If the base entry was cancelled, the state exits at once instead of loading a view.
            if (CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }

            var viewResult = await _modsSummaryViewFactory.GetSummaryViewAsync<IColoringSummaryView>(BingoModifiers.ColoringNormal, CancellationToken);
            // A cancelled view load also exits without showing anything.
            if (viewResult.IsCancelled)
            {
                DoExit();
                return;
            }

            _modView = viewResult.Result;
            StateView.SetView(_modView);

            // The balance before this round is derived by subtracting what was won. For example, a
            // balance of 12 with 5 won items gives 7, which the view starts from before the items
            // fly in.
            var previousColoringItemBalance = _parameters.RoundModel.ColoringItemBalance - _parameters.RoundModel.TotalWonColoringItems;
            // The steps run in order. The completed-bar step runs only when BarCompleteCount is
            // above 0, and then it comes before the final increase to CurrentProgressValue.
            await new Flow(CancellationToken, nameof(ColoringState) + " Flow")
                .WithTask(StateView.ShowAsync)
                .WithVoid(() => _modView.Init(_parameters.TotalWonPoints, _parameters.RoundModel.PreviousProgressValue, previousColoringItemBalance, _parameters.ItemModels))
                .WithTask(() => _modView.ShowAsync(_parameters.ItemModels.Length))
                .WithAction(ShowCompletedBarAnimationAsync, _parameters.RoundModel.BarCompleteCount > 0)
                .WithAction(() => _modView.GetIncreaseAction(
                    _parameters.RoundModel.CurrentProgressValue,
                    _parameters.Config.ProgressDurationMs),
                    FramePulse, CancellationToken)
                .WithTask(() => MonosyneTimer.WaitSafeAsync(_parameters.Config.DelayBeforeHidingMs, FramePulse, CancellationToken)) 
                .Run();

            DoExit();
        }

        /// <summary>
        /// Fills the bar to ProgressMaxValue, runs the animator's completion sequence, then resets
        /// progress to 0. This way the following increase to CurrentProgressValue starts from an
        /// empty bar.
        /// </summary>
        private Task ShowCompletedBarAnimationAsync() =>
            new Flow(CancellationToken, nameof(ColoringState) + ".ShowCompletedBarAnimationAsync")
                .WithAction(() => _modView.GetIncreaseAction(_modView.ProgressMaxValue, _parameters.Config.ProgressDurationMs), FramePulse, CancellationToken)
                .WithTask(() => _coloringSummaryAnimator.AnimateRoundSummaryAsync(_modView, _parameters.RoundModel, _parameters.Config, FramePulse, CancellationToken))
                .WithVoid(() => _modView.SetProgress(0))
                .Run();
    }
}
