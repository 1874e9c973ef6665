/*
 * Turns a PinMovingStrategyType into an IPinMovingStrategy instance.
 */
using BB.Features.DiceMetaChallange.Minigame.MovingStrategies;

namespace BB.Features.DiceMetaChallange.Minigame.Infrastructure.Factories
{
    internal interface IPinMovingStrategyFactory
    {
        IPinMovingStrategy Create(PinMovingStrategyType type);
    }
}
