/*
 * Immutable list of cards offered in the minigame, built from the select response.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.GemsCards.Common.Models
{
    public class GemsCardsMiniGameModel
    {
        public readonly IReadOnlyList<MiniGameCardModel> Cards;

        public GemsCardsMiniGameModel(IReadOnlyList<MiniGameCardModel> cards)
        {
            Cards = cards;
        }
    }
}
