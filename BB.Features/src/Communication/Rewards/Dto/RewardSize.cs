/*
 * Reward sizes, with Undefined as 0, so the enum defaults to it.
 */
namespace BB.Features.Communication.Rewards.Dto
{
    public enum RewardSize
    {
        Undefined,
        Big,
        Small,
        Default
    }
}
