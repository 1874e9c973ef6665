/*
 * Immutable round state: the item models on the player's cards and how many items have been
 * collected this round.
 */
using System.Collections.Generic;
using BB.Bingo.Room.Modules.Common.Models;

namespace BB.Bingo.RoomModules.GemsCards.Common.Models
{
    public class GemsCardsRoundModel
    {
        public readonly IReadOnlyCollection<RoundItemsModel> ItemsOnCards;
        public readonly int CollectedItemsInRound;

        public GemsCardsRoundModel(RoundItemsModel[] bundlesInfosModels, int collectedItemsInRound)
        {
            // The array is stored as is behind a read-only interface. Later changes to it by the
            // caller would show through.
            ItemsOnCards = bundlesInfosModels;
            CollectedItemsInRound = collectedItemsInRound;
        }
    }
}
