/*
 * Exposes a save-up currency balance as an int and an event that carries an int when the balance
 * changes.
 */
using System;

namespace BB.Features.SaveUpGame.Common.Hud
{
    public interface ISaveUpCurrencyProvider
    {
        int CurrencyBalance { get; }
        event Action<int> CurrencyBalanceChanged;
    }
}
