/*
 * Read-only rewards split into ones to handle and ones to claim, plus win-meter events and a claim
 * flag.
 */
using BB.Features.Models.Rewards;

namespace BB.Slots.Common.Data
{
    public interface ISlotRewardsBundle
    {
        bool ClaimWinMeter { get; }
        bool HasRewardsToHandle { get; }
        RewardModel[] RewardsToHandle { get; }
        
        bool HasRewardsToClaim { get; }
        RewardModel[] RewardsToClaim { get; }
        RewardEvent[] WinMeterEvents { get; }
    }
}
