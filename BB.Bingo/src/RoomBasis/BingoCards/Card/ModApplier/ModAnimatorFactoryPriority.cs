/*
 * FeatureMod is 1 and Default is 0, despite their declaration order; comparisons use these values.
 */
namespace BB.Bingo.RoomBasis.BingoCards.Card.ModApplier;

public enum ModAnimatorFactoryPriority {
    FeatureMod = 1,
    Default = 0
}
