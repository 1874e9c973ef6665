/*
 * Craft data context exposing the game id, theme name, an initialization flag and the symbols
 * balance, with an event that carries the updated balance.
 */
namespace BB.Features.Craft.Common
{
    using System;

    public interface ICraftDataContext
    {
        event Action<int> SymbolsBalanceUpdated;
        
        bool IsContextInitialized { get; }
        int GameId { get; }
        string ThemeName { get; }
        int SymbolsBalance { get; }
    }
}
