/*
 * Pick actions numbered from one; no member is zero, so default(LuckyLadyPickAction) is an unnamed
 * value.
 */
namespace BB.Slots.Features.PickGames.MiniGame.LuckyLady.Models
{
    public enum LuckyLadyPickAction
    {
        Copper = 1,
        Bronze = 2,
        Silver = 3,
        Gold = 4,
        All = 5,
    }
}
