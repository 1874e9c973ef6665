namespace BB.Features.City.Models
{
    public enum CollectionType
    {
        /// <summary>
        /// Values start at 1, so a zero value matches no member.
        /// </summary>
        Card = 1,
        Puzzle = 2,
        // The inventory achievements' older names for the default collection before a city is known (Card).
        Stamp = Card,
        Images = Card,
        // The older name SecondChancePopupControllerFactory reads for the default collection (Card, as elsewhere).
        Standard = Card,
        // The names BB.Bingo's SecondChanceBadgeController (PUZZLE) and CollectionMechanicsPathResolver
        // (CollectionCards) read.
        PUZZLE = Puzzle,
        CollectionCards = Card,
        // BB.Bingo's ShadowCardController: the card (flag) collection, shown with the card tint as its default.
        Flags = Card
    }
}
