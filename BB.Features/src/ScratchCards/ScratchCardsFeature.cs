/*
 * Holds the scope name constant for the scratch-cards feature.
 */
using BB.Features.ScratchCards.Infrastructure;

namespace BB.Features.ScratchCards;

internal static class ScratchCardsFeature
{
    public const string Scope = "ScratchCardsGame.Scope";
}
