/*
 * Sorts rewards into win meter events, rewards to handle and rewards to claim. Each reward's event
 * and type are matched against the condition lists in the processing parameters.
 */
using Ioc;

using System.Linq;

using BB.Features.Composition;
using BB.Features.Models.Rewards;
using BB.Slots.Common.Networking.Models;
using BB.Utils;

namespace BB.Slots.Common.Data
{
    public class SlotRewardsBundle : ISlotRewardsBundle
    {
        public SlotRewardsBundle(RewardModel[] rewards, SlotRewardsProcessingParams parameters)
        {
            // Only distinct events are kept, so two matching rewards with the same event give one
            // entry.
            WinMeterEvents = rewards
                .Where(r => parameters.WinMeterTypes.Any(t => t.Type == r.Type && t.Event == r.Event))
                .Select(r => r.Event)
                .Distinct()
                .ToArray();
            RewardsToHandle = rewards.Where(r => parameters.HandleTypes.Any(t => t.Type == r.Type && t.Event == r.Event)).ToArray();
            var applyToNodeTypes = rewards.Where(r => parameters.SkipTypes.Any(t => t.Type == r.Type && t.Event == r.Event)).ToArray();
            // Claimable rewards are those matched by neither the handle nor the skip conditions,
            // and LINQ Except also drops repeated entries. Rewards matched for the win meter are
            // not removed here.
            RewardsToClaim = rewards.Except(RewardsToHandle).Except(applyToNodeTypes).ToArray();
        }

        public bool ClaimWinMeter => WinMeterEvents.Any();

        public bool HasRewardsToHandle => !RewardsToHandle.IsNullOrEmpty();

        public RewardModel[] RewardsToHandle { get; }

        public bool HasRewardsToClaim => !RewardsToClaim.IsNullOrEmpty();

        public RewardModel[] RewardsToClaim { get; }

        public RewardEvent[] WinMeterEvents { get; }
    }
}
