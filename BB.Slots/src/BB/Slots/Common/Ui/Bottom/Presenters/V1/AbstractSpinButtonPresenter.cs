/*
 * Shared base for spin-style buttons. GetButtonState narrows each BottomUiState to the button's
 * own state, and UpdatePresenter redraws the button only when that state changes, storing it in
 * CurrentState. Clicks go to the subclass's RaiseClickEvent through a handler that the constructor
 * attaches and Dispose detaches.
 */
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Ui.Bottom.States;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Common.Ui.Bottom.Presenters.V1
{
    internal abstract class AbstractSpinButtonPresenter<TState> : AbstractBottomUiPresenter<ButtonNode>
        where TState : SpinButtonPresenterStateBase
    {
        protected readonly MachineEventsAggregator Aggregator;
        protected TState CurrentState;

        protected AbstractSpinButtonPresenter(ButtonNode container, IColorDataProvider colorData, MachineEventsAggregator aggregator)
            : base(container, colorData)
        {
            Aggregator = aggregator;
            Container.Clicked += RaiseClickEvent;
        }

        protected abstract TState GetButtonState(BottomUiState state);
        protected abstract void RaiseClickEvent();

        public override void UpdateState(BottomUiState state)
        {
            UpdatePresenter(GetButtonState(state));
        }

        protected void UpdatePresenter(TState state)
        {
            // Current state could be changed
            if (CurrentState == null || !CurrentState.Equals(state))
            {
                // The state name is built from the disabled flag and the internal state: Spin
                // gives plain up or dis, and any other internal state adds the suffix 2, so a
                // disabled Stop button ends up in dis2.
                var format = state.IsDisabled ? "dis{0}" : "up{0}";
                var arg = state.InternalState == SpinStopButtonInternalState.Spin ? "" : "2";
                Container.ToState(format, arg);
                CurrentState = state;
            }
        }

        public override void Dispose()
        {
            Container.Clicked -= RaiseClickEvent;
        }
    }
}
