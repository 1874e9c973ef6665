/*
 * Runs the doors step of the round summary. On entry it loads the summary progress view. If that
 * load is cancelled, the step finishes straight away. Otherwise the view is set up with the
 * maximum and start values and placed in the frame. A sequential flow then shows the frame, grows
 * the bar to the end value, plays the win animation only when the parameters say the bar is
 * filled, and waits a short pause before the step exits. Exiting hides the frame before the base
 * exit runs.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.Doors.Common;
using BB.Bingo.RoomModules.Doors.RoundSummary.Views;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Utils;

namespace BB.Bingo.RoomModules.Doors.RoundSummary
{
    /// <summary>
    /// Round summary step that fills the doors bar from the parameters' start to end value and,
    /// when the bar is full, plays its win animation.
    /// </summary>
    internal class DoorsProgressState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        /// <summary>
        /// The pause after the last animation, in milliseconds, passed to
        /// MonosyneTimer.WaitSafeAsync.
        /// </summary>
        private const int DelayBeforeHidingMs = 1000;

        private readonly DoorsProgressStateParameters _parameters;
        private readonly IDoorsViewsFactory _doorsViewsFactory;

        public DoorsProgressState(DoorsProgressStateParameters parameters, IUiFactory uiFactory,
            IRoundSummaryCollectItemsHandler[] itemsHandlers, IDoorsViewsFactory doorsViewsFactory)
            : base(parameters, uiFactory, itemsHandlers)
        {
            _parameters = parameters;
            _doorsViewsFactory = doorsViewsFactory;
        }

        /// <summary>
        /// The position of this step among the summary states comes from the parameters.
        /// </summary>
        public override int Order => _parameters.Order;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();

            var result = await _doorsViewsFactory.CreateSummaryProgressViewAsync(CancellationToken);
            // DoFinish is called instead of DoExit, so no frame is shown or hidden for a cancelled
            // load.
            if (result.IsCancelled)
            {
                DoFinish();
                return;
            }

            var modView = result.Result;
            // The view starts at StartValue out of MaxValue; for example max 10, start 4 and end 7
            // move the bar from 4/10 to 7/10.
            modView.Initialize(_parameters.MaxValue, _parameters.StartValue);
            StateView.SetView(modView);

            // All steps run in the order added and share the state's cancellation token and frame
            // pulse.
            await new Flow(CancellationToken, nameof(DoorsProgressState))
                .WithTask(StateView.ShowAsync)
                .WithTask(() => modView.GetIncreaseAction(_parameters.EndValue).StartActionAsync(FramePulse, CancellationToken))
                .WithTask(() => modView.GetWinAction().StartActionAsync(FramePulse, CancellationToken), _parameters.IsFilled)
                .WithTask(() => MonosyneTimer.WaitSafeAsync(DelayBeforeHidingMs, FramePulse, CancellationToken))
                .Run();

            DoExit();
        }

        protected override async Task OnExitingAsync()
        {
            // The frame shown at the start of the flow is hidden before the base exit runs.
            await StateView.HideAsync();
            await base.OnExitingAsync();
        }
    }
}
