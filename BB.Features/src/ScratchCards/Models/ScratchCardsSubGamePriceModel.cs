/*
 * Pairs a current price with an optional old price; Old stays null when null is passed.
 */
namespace BB.Features.ScratchCards.Models
{
    internal class ScratchCardsSubGamePriceModel
    {
        public readonly int Current;
        public readonly int? Old;


        public ScratchCardsSubGamePriceModel(int current, int? old)
        {
            Current = current;
            Old = old;
        }
    }
}
