/*
 * Presents the V1 bet button. The label text follows the betting manager's active bet, the visual
 * state follows BetTierButtonState, and clicks raise BetClicked unless gifted spins are being
 * shown. The bet and click handlers are hooked in the constructor and released in Dispose.
 */
using BB.MonosyneExt;
using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Flow;
using BB.Slots.Common.Ui.Bottom.States;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.MonosyneExt.Utils;

namespace BB.Slots.Common.Ui.Bottom.Presenters.V1
{
    internal class BetButtonV1Presenter : AbstractBottomUiPresenter<ButtonNode>
    {
        private readonly ColorCorrectionNode _colorNode;
        private readonly IBettingManager _manager;
        private readonly MachineEventsAggregator _aggregator;
        private BetTierButtonPresenterState _currentState;

        public BetButtonV1Presenter(ButtonNode container, ColorCorrectionNode colorNode, IColorDataProvider colorData,
            IBettingManager manager, MachineEventsAggregator aggregator)
            : base(container, colorData)
        {
            _colorNode = colorNode;
            _manager = manager;
            _aggregator = aggregator;

            _manager.BetChanged += UpdateBet;
            Container.Clicked += RaiseClick;

            // Fills the label right away so it shows the active bet before any BetChanged event
            // arrives.
            UpdateBet(_manager.ActiveBet);
        }

        public override void Adjust()
        {
            AdjustNode(_colorNode, "btn_bet");
        }

        public override void UpdateState(BottomUiState state)
        {
            // Current state could be changed
            if (_currentState == null || !_currentState.Equals(state.BetTierButtonState))
            {
                var format = state.BetTierButtonState.IsDisabled ? "dis{0}" : "up{0}";
                // Gifted spins select the suffix 2, giving up2 or dis2 instead of up or dis.
                var arg = state.BetTierButtonState.ShowGiftedSpins ? "2" : "";
                Container.ToState(format, arg);
                _currentState = state.BetTierButtonState;
            }
        }

        private void RaiseClick()
        {
            if (!_currentState.ShowGiftedSpins)
            {
                _aggregator.BetClicked.Raise();
            }
        }

        private void UpdateBet(SpinBet bet)
        {
            // Every bitmap text node under the button gets the same comma-separated bet value.
            foreach (var bitmapText in Container.FindByType<BitmapTextNode>())
            {
                bitmapText.SetText(bet.Value.ToCommaSeparatedString());
            }
        }

        public override void Dispose()
        {
            _manager.BetChanged -= UpdateBet;
            Container.Clicked -= RaiseClick;
        }
    }
}
