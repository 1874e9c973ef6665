/*
 * Enumerates how the ClaimAll overloads in IRewardsManager dispatch collected rewards, where
 * ForEach is their default.
 */
namespace BB.Features.Rewards
{
    public enum RewardCollectedDispatchingMode
    {
        None,
        ForEach,
        ForType,
        Local
    }
}
