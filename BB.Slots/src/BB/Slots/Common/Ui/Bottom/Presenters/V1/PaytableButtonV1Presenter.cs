/*
 * Controls the paytable button. It raises PaytableClicked on click, follows the paytable state
 * from the bottom UI state, and switches to the disabled look while the bet tooltip is showing,
 * switching back when it hides.
 */
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Ui.Bottom.States;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Slots.Common.Ui.Bottom.Presenters.V1
{
    using JetBrains.Annotations;
    internal class PaytableButtonV1Presenter : ButtonV1PresenterBase<ButtonPresenterState>
    {
        public PaytableButtonV1Presenter([NotNull] ButtonNode button,
            [NotNull] ColorCorrectionNode colorNode,
            [NotNull] IColorDataProvider colorData,
            [NotNull] MachineEventsAggregator aggregator) : base(button, aggregator, colorNode, colorData, "btn_paytable")
        {
            Aggregator.BetTooltipShown.Subscribe(DisablePresenter);
            Aggregator.BetTooltipHidden.Subscribe(EnablePresenter);
        }

        private void EnablePresenter()
        {
            UpdateStateInternal(new ButtonPresenterState {IsDisabled = false});
        }

        private void DisablePresenter()
        {
            UpdateStateInternal(new ButtonPresenterState {IsDisabled = true});
        }

        protected override void UpdateStateInternal(ButtonPresenterState state)
        {
            // Repeated states are skipped, so the tooltip events and UpdateState redraw only when
            // the disabled flag changes.
            if (CurrentState == null || !CurrentState.Equals(state))
            {
                // Disabled uses the dis visual state, enabled uses up.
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

        public override void Dispose()
        {
            // The tooltip handlers are removed here before the base class disposes the rest.
            Aggregator.BetTooltipShown.Unsubscribe(DisablePresenter);
            Aggregator.BetTooltipHidden.Unsubscribe(EnablePresenter);
            base.Dispose();
        }
    }
}
