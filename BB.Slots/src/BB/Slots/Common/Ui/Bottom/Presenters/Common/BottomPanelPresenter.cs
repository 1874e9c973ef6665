/*
 * Switches the bottom panel control between its "bonus" and "regular" states based on
 * BottomPanelState, and only does so when that state changes between updates.
 */
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Ui.Bottom.States;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Ui.Bottom.Presenters.Common
{
    internal class BottomPanelPresenter : IBottomUiPresenter

    {
        private readonly ControlNode _panel;
        private BottomPanelPresenterState _currentState;

        public BottomPanelPresenter(ControlNode panel)
        {
            _panel = panel;
        }

        public void UpdateState(BottomUiState state)
        {
            // A null current state forces the first transition. Equals decides whether anything
            // changed, so an equal but separate instance causes no state change.
            if (_currentState == null || !_currentState.Equals(state.BottomPanelState))
            {
                _panel.ToState(state.BottomPanelState.ShowBonusSpins ? "bonus" : "regular");
                _currentState = state.BottomPanelState;
            }
        }

        public void Adjust()
        {
            
        }

        public void Dispose()
        {
        }
    }
}
