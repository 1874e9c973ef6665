/*
 * Rewards frame background: White, the zero default, or Gold.
 */
namespace BB.Features.Quests
{
    public enum RewardsFrameBackgoundStyle
    {
        White,
        Gold
    }
}
