/*
 * Animates the V2 info panel between named states as InfoPanelState changes. UpdateState skips
 * unchanged states and snaps the panel to default when it becomes invisible. Otherwise it starts a
 * fire-and-forget PerformTransition that plays the old state's hide animation, writes the new
 * description, then plays the new state's show animation. A shared cancellation source links
 * successive transitions so that a superseded one returns before touching the description. Reward
 * visibility and big-win eligibility are pushed on every accepted change.
 */
using System;
using System.Threading;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Ui.Bottom.States;
using BB.Slots.Common.Views.Bottom.V2;
using BB.Utils;

namespace BB.Slots.Common.Ui.Bottom.Presenters.V2
{
    internal class InfoPanelV2Presenter : Presenters.Common.IBottomUiPresenter
    {
        private readonly IBottomUiV2InfoPanelView _infoPanel;

        private InfoPanelState _currentState;
        private readonly RepeatableCancellationTokenSource _repeatableTokenSource;

        public InfoPanelV2Presenter(IBottomUiV2InfoPanelView infoPanel)
        {
            _infoPanel = infoPanel;
            _repeatableTokenSource = new RepeatableCancellationTokenSource();
        }

        public void UpdateState(BottomUiState state)
        {
            var newState = state.InfoPanelState;

            // Current state could be changed
            if (_currentState != null && _currentState.Equals(newState))
                return;

            // Reset panel state
            if (!newState.IsVisible)
            {
                // Cancelling here makes a transition still awaiting its hide animation return at
                // its token check instead of writing a description afterwards.
                _repeatableTokenSource.Cancel();
                _infoPanel.PanelControl.ToState("default");
            }
            else
            {
                // Current values
                var oldDescription = _currentState?.Description ?? string.Empty;
                // Only Custom states let a blank description replace the hide or show animation
                // with default; see PerformTransition.
                var checkOldDescription = _currentState?.InternalState == InfoPanelInternalState.Custom;

                // New values
                var newDescription = newState.Description;
                var checkNewDescription = newState.InternalState == InfoPanelInternalState.Custom;

                // Signals any running transition before starting the next, so an older one that is
                // still hiding stops at its cancellation check.
                _repeatableTokenSource.Cancel();
                PerformTransition(GetStateName(_currentState),
                    GetStateName(newState),
                    oldDescription,
                    newDescription,
                    checkOldDescription,
                    checkNewDescription,
                    _repeatableTokenSource.Token);
            }

            _infoPanel.SetRewardVisibility(!string.IsNullOrEmpty(newState.Description));
            _infoPanel.SetBigWinEligibility(newState.IsEligible);
            _currentState = newState;
        }

        public void Adjust()
        {
            
        }

        private async void PerformTransition(string from, string to,
                                             string oldDescription, string newDescription,
                                             bool checkFrom, bool checkTo, CancellationToken token)
        {
            // Ignore identical states
            if (from == to && oldDescription == newDescription)
                return;

            // Determine names of states
            var fromState = checkFrom && string.IsNullOrWhiteSpace(oldDescription) ? "default" : $"{from}_hide";
            var toState = checkTo && string.IsNullOrWhiteSpace(newDescription) ? "default" : $"{to}_show";

            // Hide old state
            if (_infoPanel.PanelControl.HasState(fromState))
            {
                await _infoPanel.PanelControl.ToStateAsync(fromState);
            }
            else
            {
                // When the panel has no such hide state, it jumps to default without awaiting
                // anything.
                _infoPanel.PanelControl.ToState("default");
            }

            // Sequence could be broken
            if (token.IsCancellationRequested)
                return;

            // Update description
            _infoPanel.SetDescription(newDescription);

            // Show new state
            if (_infoPanel.PanelControl.HasState(toState))
            {
                await _infoPanel.PanelControl.ToStateAsync(toState);
            }
        }

        /// <summary>
        /// Maps the internal state to the prefix of the panel's animation state names: null and
        /// Undefined give an empty prefix, Custom supplies its own name, and unlisted values throw.
        /// </summary>
        private static string GetStateName(InfoPanelState panelState)
        {
            if (panelState == null)
                return string.Empty;

            switch (panelState.InternalState)
            {
                case InfoPanelInternalState.Undefined:
                    return string.Empty;
                case InfoPanelInternalState.SpinStart:
                    return "spin_start";
                case InfoPanelInternalState.TotalWinNoMeter:
                    return "total_win";
                case InfoPanelInternalState.TotalWinMeter:
                    return "total_win_meter";
                case InfoPanelInternalState.Custom:
                    return panelState.CustomStateName;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public void Dispose()
        {
        }
    }
}
