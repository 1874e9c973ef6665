using System.Collections.Generic;
using BB.Bingo.Room.Modules.Common.Models;

namespace BB.Bingo.RoomModules.Craft.Common.Models
{
    /// <summary>
    /// The round's side of the event: the items the cards carry, the player's craft and market
    /// symbol balances and the symbols won in the round.
    /// </summary>
    internal class CraftRoundModel
    {
        public readonly IReadOnlyCollection<RoundItemsModel> ItemsOnCards;
        public readonly int CurrentSymbolsBalance;
        public readonly int CurrentMarketSymbolsBalance;
        public readonly int TotalWonSymbols;

        public CraftRoundModel(IReadOnlyCollection<RoundItemsModel> itemsOnCards, int currentSymbolsBalance,
            int currentMarketSymbolsBalance, int totalWonSymbols)
        {
            ItemsOnCards = itemsOnCards;
            CurrentSymbolsBalance = currentSymbolsBalance;
            CurrentMarketSymbolsBalance = currentMarketSymbolsBalance;
            TotalWonSymbols = totalWonSymbols;
        }
    }
}
