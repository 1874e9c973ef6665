/*
 * Holds the three event sources the communal-symbol parts share: fly the symbol to cards with
 * their effects, shift one card, and all card shifting finished.
 */
using BB.Bingo.RoomModules.CommunalSymbol.Common.Models;
using Core.Events;
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.CommunalSymbol.Common
{
    internal class CommunalSymbolEventAggregator
    {
        public readonly EventSource<IReadOnlyList<CommunalSymbolCardEffectModel>> SymbolFlyToCardsRequested = new();
        public readonly EventSource<CommunalSymbolCardShiftingModel> CardShiftingRequested = new();
        public readonly EventSource CardsShiftingFinished = new();
    }
}
