/*
 * Read-only view of pick-crab state: theme name, symbol balance, shuffle flag, and a
 * balance-change event.
 */
using System;

namespace BB.Features.PickCrab.Common
{
    public interface IPickCrabDataProvider
    {
        event Action<int> SymbolsBalanceUpdated;

        string ThemeName { get; }

        int SymbolsBalance { get; }

        bool IsFullShuffleAnimationShown { get; }
    }
}
