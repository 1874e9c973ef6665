/*
 * Priority values for dauber view strategies, from Default at 0 to WildDaub at 7.
 */
namespace BB.Bingo.RoomBasis.BingoCards.Card.DaubApplier;

public enum DaubApplierStrategyPriority {
    Default,
    DaubAndFill,
    DaubByColor,
    Minions,
    CustomMod,
    DefaultMod,
    FreeCell,
    WildDaub
}
