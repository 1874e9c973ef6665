/*
 * Plain holder pairing a card id with the square int array for one card.
 */
using JetBrains.Annotations;

namespace BB.Bingo.RoomBasis.PowerUps.Common.Models
{
    internal class CardParamsDto
    {
        public int cardId;
        public int[] square;
    }
}
