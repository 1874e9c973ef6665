/*
 * Holds the chest outcome that the processor extracts from a spin result: whether the chest frame
 * was active, the rewards filtered to chest reward events, and share data that may be null. The
 * nodes and the win meter wrapper read it from the flow data.
 */
using System.Collections.Generic;
using BB.Features.Feed.Model;
using BB.Features.Models.Rewards;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Common.Flow.Modules.Common.Processors;
using BB.Slots.Common.Networking.Models.SpinResult;

#pragma warning disable 0649

namespace BB.Slots.Common.Flow.Modules.BlitzyTreasure.Data
{
    internal class BlitzyTreasureData : IFlowProcessorData
    {
        public readonly IReadOnlyList<RewardModel> Rewards;
        public readonly FeedpostModel ShareData;

        public BlitzyTreasureData(bool isActive, IReadOnlyList<RewardModel> rewards, FeedpostModel shareData)
        {
            Rewards = rewards;
            ShareData = shareData;
            IsActive = isActive;
        }

        public readonly bool IsActive;
    }
}
