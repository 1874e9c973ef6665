/*
 * Drives the V1 auto-spin button from BottomUiState.AutoSpinButtonState. It greys the button out
 * while the bet tooltip is shown and restores it when the tooltip is hidden. On click it either
 * starts auto spin or reports an auto-spin stop, depending on the internal state that was last
 * drawn. The tooltip subscriptions made in the constructor are removed in Dispose, after the base
 * click handler.
 */
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Ui.Bottom.States;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Common.Ui.Bottom.Presenters.V1
{
    internal class AutoSpinV1Presenter : AbstractSpinButtonPresenter<AutoSpinButtonPresenterState>
    {
        private readonly ColorCorrectionNode _colorNode;
        private readonly ISpinManager _spinManager;

        public AutoSpinV1Presenter(ButtonNode container, ColorCorrectionNode colorNode, IColorDataProvider colorData,
            ISpinManager spinManager, MachineEventsAggregator aggregator)
            : base(container, colorData, aggregator)
        {
            _colorNode = colorNode;
            _spinManager = spinManager;
            Aggregator.BetTooltipShown.Subscribe(DisablePresenter);
            Aggregator.BetTooltipHidden.Subscribe(EnablePresenter);
        }

        public override void Adjust()
        {
            AdjustNode(_colorNode, "btn_autospin");
        }

        private void EnablePresenter()
        {
            if (CurrentState.IsDisabled)
            {
                // Only IsDisabled flips here. The object initializer runs after the constructor,
                // so the copied InternalState and the flag set here are what UpdatePresenter
                // compares and draws, whatever the constructor arguments are.
                var enabledState = new AutoSpinButtonPresenterState(false, SpinStopButtonInternalState.Spin)
                {
                    IsDisabled = false,
                    InternalState = CurrentState.InternalState
                };
                UpdatePresenter(enabledState);
            }
        }

        private void DisablePresenter()
        {
            if (!CurrentState.IsDisabled)
            {
                // This mirrors EnablePresenter with the flag set to true; the current
                // InternalState is kept so a Stop button stays a Stop button while greyed out.
                var disabledState = new AutoSpinButtonPresenterState(false, SpinStopButtonInternalState.Spin)
                {
                    IsDisabled = true,
                    InternalState = CurrentState.InternalState
                };
                UpdatePresenter(disabledState);
            }
        }

        protected override AutoSpinButtonPresenterState GetButtonState(BottomUiState state)
        {
            return state.AutoSpinButtonState;
        }

        protected override void RaiseClickEvent()
        {
            // Spin starts auto spin through the spin manager, and Stop only raises
            // AutoSpinStopClicked on the aggregator; any other value does nothing.
            switch (CurrentState.InternalState)
            {
                case SpinStopButtonInternalState.Spin:
                    _spinManager.StartAutoSpinIfPossible();
                    break;
                case SpinStopButtonInternalState.Stop:
                    Aggregator.AutoSpinStopClicked.Raise();
                    break;
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            Aggregator.BetTooltipShown.Unsubscribe(DisablePresenter);
            Aggregator.BetTooltipHidden.Unsubscribe(EnablePresenter);
        }
    }
}
