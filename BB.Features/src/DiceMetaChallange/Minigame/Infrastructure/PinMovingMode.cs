/*
 * Pin direction with implicit values, Forward 0 and Back 1, so Forward is the default.
 */
namespace BB.Features.DiceMetaChallange.Minigame.Infrastructure
{
    internal enum PinMovingMode
    {
        Forward,
        Back
    }
}
