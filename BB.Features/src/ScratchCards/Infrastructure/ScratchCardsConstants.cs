/*
 * Declares four string labels for tile and reward kinds; because they are const fields, their
 * values are fixed at compile time.
 */
namespace BB.Features.ScratchCards.Infrastructure
{
    public class ScratchCardsConstants
    {
        public const string SuperTileTypeLabel = "super";
        public const string ItemTileTypeLabel = "item";
        public const string GemTileTypeLabel = "gem";
        public const string ProgressiveTypeLabel = "progressive";
    }
}
