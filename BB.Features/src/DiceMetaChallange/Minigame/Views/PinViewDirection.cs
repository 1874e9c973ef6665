/*
 * Two facing directions for pin turns; Left is 0 and so the default.
 */
namespace BB.Features.DiceMetaChallange.Minigame.Views
{
    public enum PinViewDirection
    {
        Left,
        Right
    }
}
