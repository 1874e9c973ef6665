/*
 * Shows the active bet's total formatted with ToCommaSeparatedString and refreshes it on every
 * BetChanged event. UpdateState and Adjust are empty virtual hooks for subclasses. Dispose removes
 * the bet handler, and subclasses inherit it without overriding.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Data.Betting;
using BB.Slots.Common.Ui.Bottom.States;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Ui.Bottom.Presenters.Common
{
    internal class TotalBetPresenterBase : IBottomUiPresenter
    {
        private readonly AbstractTextRendererNode _totalBetText;
        private readonly IBettingManager _bettingManager;

        public TotalBetPresenterBase(AbstractTextRendererNode totalBetText, IBettingManager bettingManager)
        {
            _totalBetText = totalBetText;
            _bettingManager = bettingManager;
            _bettingManager.BetChanged += OnBetChanged;
            // The text is filled from the current bet right away, so it is correct before the
            // first BetChanged event.
            OnBetChanged(_bettingManager.ActiveBet);
        }

        public virtual void UpdateState(BottomUiState state)
        {
        }

        public virtual void Adjust()
        {
        }
        
        private void OnBetChanged(SpinBet bet)
        {
            _totalBetText.ChangeText(bet.TotalBet.ToCommaSeparatedString());
        }

        public void Dispose()
        {
            _bettingManager.BetChanged -= OnBetChanged;
        }
    }
}
