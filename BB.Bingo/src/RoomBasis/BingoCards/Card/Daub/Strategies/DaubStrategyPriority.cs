/*
 * Gives daub strategies a priority value, from Normal at 0 up to Merge at 10, in declaration
 * order.
 */
namespace BB.Bingo.RoomBasis.BingoCards.Card.Daub.Strategies;

public enum DaubStrategyPriority {
    Normal,
    MatchTwoDaubs,
    CatchBird,
    FreeSpace,
    WildDaub,
    DynamicPattern,
    DaubAndFill,
    DaubByColor,
    HiddenItems,
    Minions,
    Merge
}
