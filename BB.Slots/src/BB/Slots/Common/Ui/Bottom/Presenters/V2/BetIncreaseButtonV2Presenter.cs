/*
 * Drives the second-version bet increase button. It takes its own entry out of the whole bottom UI
 * state and shows it as enabled or disabled. A click raises the aggregator's increase event.
 */
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Ui.Bottom.Presenters.Common;
using BB.Slots.Common.Ui.Bottom.States;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Common.Ui.Bottom.Presenters.V2
{
    internal class BetIncreaseButtonV2Presenter : ButtonPresenterBase<BetChangeButtonPresenterState>
    {
        public BetIncreaseButtonV2Presenter(ButtonNode button, MachineEventsAggregator aggregator) : base(button,
            aggregator)
        {
        }

        protected override void UpdateStateInternal(BetChangeButtonPresenterState state)
        {
            // Skips redraws when the new state equals the last one shown; while CurrentState is
            // null the state is always applied.
            if (CurrentState != null && CurrentState.Equals(state))
            {
                return;
            }

            // Either flag greys the button; for example IsDisabled false with IsBetLimited true
            // still gives "dis".
            Button.ToState(state.IsDisabled || state.IsBetLimited ? "dis" : "up");
            CurrentState = state;
        }

        protected override void ButtonOnClicked()
        {
            Aggregator.BetIncreaseClicked.Raise();
        }

        protected override BetChangeButtonPresenterState GetState(BottomUiState state)
        {
            return state.BetIncreaseButtonState;
        }
    }
}
