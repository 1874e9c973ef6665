/*
 * Boost kinds: Base is 0, the default value, followed by X2 and X3.
 */
namespace BB.Features.OneReward
{
    public enum OneRewardBoostType
    {
        Base = 0,
        X2 = 1,
        X3 = 2,
    }
}
