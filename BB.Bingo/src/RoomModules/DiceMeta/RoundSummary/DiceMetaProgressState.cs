/*
 * Round-summary state that animates dice meta progress. It fetches the dice meta summary view,
 * starts it from the before-round progress and dice count, and shows the collected items. It then
 * runs the progress bar up to the new value, awarding a die each time the bar fills. If the view
 * load is cancelled the state finishes; otherwise it exits after a fixed pause, and exiting hides
 * the frame view before the base exit runs.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.Factories;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.DiceMeta.Common;
using BB.Bingo.RoomModules.DiceMeta.Common.Models;
using BB.Bingo.RoomModules.DiceMeta.RoundSummary.Views;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Utils;

namespace BB.Bingo.RoomModules.DiceMeta.RoundSummary
{
    public class DiceMetaProgressState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        /// <summary>
        /// Pause in milliseconds after the last animation step, before the state exits.
        /// </summary>
        private const int DelayBeforeHidingMs = 1000; 
        /// <summary>
        /// Time for the bar to go from empty to full; shorter moves are scaled down by
        /// CountFillingTime.
        /// </summary>
        private const int EmptyBarFillsInMs = 1000;

        private readonly DiceMetaProgressStateParameters _paramaters;
        private readonly IModsSummaryViewFactory _modsSummaryViewFactory;

        private IDiceMetaSummaryView _modView;

        public DiceMetaProgressState(
            DiceMetaProgressStateParameters paramaters,
            IUiFactory uiFactory,
            IRoundSummaryCollectItemsHandler[] itemsHandlers,
            IModsSummaryViewFactory modsSummaryViewFactory
        ) : base(
            paramaters,
            uiFactory,
            itemsHandlers
        )
        {
            _paramaters = paramaters;
            _modsSummaryViewFactory = modsSummaryViewFactory;
        }

        public override int Order => 0;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();

            // The summary view is looked up by the Normal meta challenge modifier key.
            var viewResult = await _modsSummaryViewFactory.GetSummaryViewAsync<IDiceMetaSummaryView>(
                BingoModifiers.MetaChallengeNormal, CancellationToken);
            if (viewResult.IsCancelled)
            {
                // A cancelled view load finishes the state without showing anything.
                DoFinish();
                return;
            }

            _modView = viewResult.Result;
            var progressModel = _paramaters.ItemsProgressModel;
            // The view starts from the before-round values so the animation below can move from
            // them to the new state.
            _modView.Init(progressModel.BeforeRoundValue, progressModel.Max, progressModel.BeforeRoundDice);
            StateView.SetView(_modView);

            await new Flow(CancellationToken, $"{nameof(DiceMetaProgressState)} Flow")
                .WithTask(StateView.ShowAsync)
                .WithTask(() => _modView.ShowAsync(_paramaters.ItemsCountModel,
                    _paramaters.ItemsProgressModel.TotalFromRoundValue))
                .WithTask(() => IncreaseProgressAsync(progressModel))
                .WithTask(() => GameTimer.Wait(DelayBeforeHidingMs,
                    FramePulse,
                    CancellationToken))
                .Run();
            DoExit();
        }

        protected override async Task OnExitingAsync()
        {
            await StateView.HideAsync();
            await base.OnExitingAsync();
        }

        private async Task IncreaseProgressAsync(DiceMetaItemsProgressModel model)
        {
            var progressBar = _modView.ProgressBar;
            // One pass per won die: fill the bar to Max, show the button, raise the dice count,
            // then reset the bar to empty for the next pass.
            for (var i = 0; i < model.WonDice; i++)
            {
                await new Flow(CancellationToken, $"{nameof(DiceMetaProgressState)} Increase Dice Count Flow" + i)
                    .WithTask(() => MoveBarAsync(model.Max, CountFillingTime(model.Max - (int) _modView.ProgressBar.Numeric.Value)))
                    .WithTask(_modView.ShowButtonAsync)
                    .WithTask(_modView.IncreaseDiceAsync)
                    .WithVoid(() => { progressBar.Numeric.Value = 0; })
                    .Run();

                if (CancellationToken.IsCancellationRequested)
                {
                    DoExit();
                    return;
                }
            }

            // After all dice, the bar moves from its current value, which is 0 if any die was won,
            // to the final value.
            await MoveBarAsync(model.Value, CountFillingTime(model.Value - (int) progressBar.Numeric.Value));
        }

        private Task MoveBarAsync(int to, int duration)
        {
            return _modView.ProgressBar.StartActionAsync(
                new AnimateProgressBarValueAction(
                    _modView.ProgressBar,
                    to,
                    duration,
                    MathHelper.LinearFloatInterpolationDelegate),
                FramePulse,
                CancellationToken
            );
        }

        private int CountFillingTime(int value)
        {
            // Example: Max 200 and a distance of 50 give 50 * 1000 / 200 = 250 ms; multiplying
            // first keeps integer precision.
            return value * EmptyBarFillsInMs / _paramaters.ItemsProgressModel.Max;
        }
    }
}
