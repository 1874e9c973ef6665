/*
 * Base class for bottom bar button presenters. The constructor connects the button's Clicked event
 * to the subclass's ButtonOnClicked. Each UpdateState call asks the subclass to pick out its part
 * of the UI state through GetState, then passes that part to UpdateStateInternal. Subclasses that
 * override Dispose must call the base version so the click handler is removed.
 */
using BB.Slots.Common.Flow;
using BB.Slots.Common.Ui.Bottom.States;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Common.Ui.Bottom.Presenters.Common
{
    internal abstract class ButtonPresenterBase<TState>: IBottomUiPresenter
    {
        protected readonly ButtonNode Button;
        protected readonly MachineEventsAggregator Aggregator;
        /// <summary>
        /// This field is not set here. It is left for subclasses to track in UpdateStateInternal.
        /// </summary>
        protected TState CurrentState;

        protected ButtonPresenterBase(ButtonNode button, MachineEventsAggregator aggregator)
        {
            Button = button;
            Aggregator = aggregator;
            Button.Clicked += ButtonOnClicked;
        }

        public void UpdateState(BottomUiState state)
        {
            UpdateStateInternal(GetState(state));
        }

        protected abstract void UpdateStateInternal(TState state);

        protected abstract void ButtonOnClicked();

        public virtual void Adjust()
        {
        }

        protected abstract TState GetState(BottomUiState state);

        public virtual void Dispose()
        {
            Button.Clicked -= ButtonOnClicked;
        }
    }
}
