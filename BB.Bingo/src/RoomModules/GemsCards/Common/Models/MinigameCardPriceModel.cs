/*
 * Holds a card's current price, plus the earlier price when one is shown.
 */
namespace BB.Bingo.RoomModules.GemsCards.Common.Models
{
    public class MinigameCardPriceModel
    {
        public readonly int Current;
        public readonly int? Old;

        public MinigameCardPriceModel(int current, int? old)
        {
            Current = current;
            Old = old;
        }
    }
}
