/*
 * Shows the market balance and exposes a SymbolsFlyTarget point. It can build an AbstractAction
 * that animates the balance from an old value to a new one over a duration given in milliseconds.
 */
using Monosyne;
using Monosyne.Actions;

namespace BB.Features.SaveUpGame.Market.Views.Components
{
	interface ISaveUpMarketBalanceComponent
	{
		Vector2D SymbolsFlyTarget { get; }

		void SetBalance(int balance);

		AbstractAction GetBalanceChangeAction(int oldBalance, int newBalance, int durationMs);
	}
}
