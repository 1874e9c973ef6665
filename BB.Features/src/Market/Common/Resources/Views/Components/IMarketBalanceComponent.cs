/*
 * Shows the market symbols balance, set at once or animated between two values over a duration in
 * milliseconds.
 */
using Monosyne;
using Monosyne.Actions;

namespace BB.Features.Market.Common.Resources.Views.Components
{
    internal interface IMarketBalanceComponent
    {
        /// <summary>
        /// The point in the scene that flying symbols head to.
        /// </summary>
        Vector2D SymbolsFlyTarget { get; }
        
        void SetBalance(int balance);
        AbstractAction GetBalanceChangeAction(int oldBalance, int newBalance, int durationMs);
    }
}
