/*
 * Presents the V2 paytable button: PaytableButtonState selects the up or dis visual when that
 * state changes, and ButtonOnClicked raises PaytableClicked on the aggregator.
 */
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Ui.Bottom.Presenters.Common;
using BB.Slots.Common.Ui.Bottom.States;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Common.Ui.Bottom.Presenters.V2
{
    internal class PaytableButtonV2Presenter : ButtonPresenterBase<ButtonPresenterState>
    {
        public PaytableButtonV2Presenter(ButtonNode button, MachineEventsAggregator aggregator)
            : base(button, aggregator)
        {
        }

        protected override void UpdateStateInternal(ButtonPresenterState state)
        {
            if (CurrentState == null || !CurrentState.Equals(state))
            {
                // An equal state is skipped, so the button's visual is set again only on a real
                // change.
                Button.ToState(state.IsDisabled ? "dis" : "up");
                CurrentState = state;
            }
        }

        protected override void ButtonOnClicked()
        {
            Aggregator.PaytableClicked.Raise();
        }

        protected override ButtonPresenterState GetState(BottomUiState state)
        {
            return state.PaytableButtonState;
        }
    }
}
