/*
 * Presents the V2 max-bet button. It draws up or dis from MaxBetButtonState when that state
 * changes, and a click raises MaxBetClicked with true on this presenter's first click and false on
 * every later one.
 */
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Ui.Bottom.Presenters.Common;
using BB.Slots.Common.Ui.Bottom.States;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Common.Ui.Bottom.Presenters.V2
{
    internal class MaxBetButtonV2Presenter : ButtonPresenterBase<ButtonPresenterState>
    {
        private bool _isMaxBetOnceActivated;

        public MaxBetButtonV2Presenter(ButtonNode button, MachineEventsAggregator aggregator)
            : base(button, aggregator)
        {
        }

        protected override void UpdateStateInternal(ButtonPresenterState state)
        {
            if (CurrentState == null || !CurrentState.Equals(state))
            {
                Button.ToState(state.IsDisabled ? "dis" : "up");
                CurrentState = state;
            }
        }

        protected override void ButtonOnClicked()
        {
            Aggregator.MaxBetClicked.Raise(!_isMaxBetOnceActivated);
            // The flag is never cleared, so each presenter raises true at most once.
            _isMaxBetOnceActivated = true;
        }

        protected override ButtonPresenterState GetState(BottomUiState state)
        {
            return state.MaxBetButtonState;
        }
    }
}
