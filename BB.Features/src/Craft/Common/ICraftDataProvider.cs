/*
 * Exposes read-only craft state: theme name, game id, an initialization flag and two balances.
 * Each balance is paired with an event that carries an int.
 */
using System;

namespace BB.Features.Craft.Common
{
    public interface ICraftDataProvider
    {
        event Action<int> SymbolsBalanceUpdated;
        event Action<int> MarketSymbolsBalanceUpdated;

        string ThemeName { get; }
        bool IsContextInitialized { get; }

        int GameId { get; }
        int SymbolsBalance { get; }
        int MarketSymbolsBalance { get; }
    }
}
