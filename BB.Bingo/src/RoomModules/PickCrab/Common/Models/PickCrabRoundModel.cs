/*
 * Holds one round's PickCrab state in read-only fields: the items placed on cards, the player's
 * current symbol balance and the total symbols won. The total is zero when the DTO carries no
 * round result.
 */
using System.Collections.Generic;
using BB.Bingo.Room.Modules.Common.Models;

namespace BB.Bingo.RoomModules.PickCrab.Common.Models
{
    internal class PickCrabRoundModel
    {
        public readonly IReadOnlyCollection<RoundItemsModel> ItemsOnCards;
        public readonly int CurrentSymbolsBalance;
        public readonly int TotalWonSymbols;

        public PickCrabRoundModel(
            IReadOnlyCollection<RoundItemsModel> itemsOnCards,
            int currentSymbolsBalance,
            int totalWonSymbols)
        {
            ItemsOnCards = itemsOnCards;
            CurrentSymbolsBalance = currentSymbolsBalance;
            TotalWonSymbols = totalWonSymbols;
        }
    }
}
