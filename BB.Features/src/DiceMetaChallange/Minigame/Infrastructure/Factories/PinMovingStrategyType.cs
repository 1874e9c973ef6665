/*
 * Selects which strategy IPinMovingStrategyFactory builds. Values are explicit, so reordering the
 * members does not change them.
 */
namespace BB.Features.DiceMetaChallange.Minigame.Infrastructure.Factories
{
    public enum PinMovingStrategyType
    {
        JumpingOnCells = 0,
        FastForward = 1,
        FastBackward = 2
    }
}
