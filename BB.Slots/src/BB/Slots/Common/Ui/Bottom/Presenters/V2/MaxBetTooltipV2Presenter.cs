/*
 * Shows or hides the V2 max-bet tooltip from MaxBetTooltipState and keeps its coin text equal to
 * the active total bet. The tooltip node is wrapped in a SlotTooltip together with the touch
 * translator. The bet handler attached in the constructor is released in Dispose, and the tooltip
 * is disposed there too.
 */
using System;
using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Ui.Bottom.States;
using BB.Slots.Common.Views;
using Monosyne.Input;
using Monosyne.Scene.V3;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Slots.Common.Ui.Bottom.Presenters.V2
{
    internal class MaxBetTooltipV2Presenter : Presenters.Common.IBottomUiPresenter
    {
        private readonly AbstractTextRendererNode _coinsText;
        private readonly IBettingManager _bettingManager;
        private readonly SlotTooltip _tooltip;
        private TooltipPresenterState _currentState;
        
        public MaxBetTooltipV2Presenter(ControlNode tooltip, AbstractTextRendererNode coinsText,
            AbstractTouchTranslator touchTranslator, IBettingManager bettingManager)
        {
            _tooltip = new SlotTooltip(tooltip, tooltip.Game, touchTranslator);
            _coinsText = coinsText;
            _bettingManager = bettingManager;

            _bettingManager.BetChanged += BettingManagerOnBetChanged;
            // Writes the current total bet immediately so the text is right before the first
            // BetChanged event.
            BettingManagerOnBetChanged(_bettingManager.ActiveBet);
        }

        public void UpdateState(BottomUiState state)
        {
            // Show or Hide is called only when the tooltip state differs from the one last
            // applied.
            if (_currentState == null || !_currentState.Equals(state.MaxBetTooltipState))
            {
                if (state.MaxBetTooltipState.IsVisible)
                    _tooltip.Show();
                else
                    _tooltip.Hide();

                _currentState = state.MaxBetTooltipState;
            }
        }

        public void Adjust()
        {
        }

        private void BettingManagerOnBetChanged(SpinBet bet)
        {
            var totalBetText = bet.TotalBet.ToCommaSeparatedString();
            // The total bet, not the per-line value, is shown, formatted with comma separators.
            _coinsText.ChangeText(totalBetText);
        }

        public void Dispose()
        {
            _tooltip.Dispose();
            _bettingManager.BetChanged -= BettingManagerOnBetChanged;
        }
    }
}
