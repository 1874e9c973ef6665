/*
 * Has two distinct values, 0 and 1, and the other three names alias them.
 */
namespace BB.Features.LevelUp.Views
{
    public enum LevelUpPopupResult
    {
        Continue,
        ContinueAndShare,
        Share = ContinueAndShare,
        Collected = Continue,
        Shared = ContinueAndShare
    }
}
