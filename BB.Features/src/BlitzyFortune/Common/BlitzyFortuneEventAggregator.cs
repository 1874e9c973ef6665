/*
 * Groups three event sources that parts of the feature share: a won
 * BlackwhiteWonWedgesCombination, a received golden wheel, and the reward from collecting the
 * final milestone wheel.
 */
using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wedges;
using BB.Features.Models.Rewards;
using Core.Events;

namespace BB.Features.BlitzyFortune.Common
{
    internal class BlitzyFortuneEventAggregator
    {
        /// <summary>
        /// Fields are readonly and created with the aggregator, so all holders of one instance
        /// share the same sources.
        /// </summary>
        public readonly EventSource<BlackwhiteWonWedgesCombination> BlackwhiteWedgeIsWon = new EventSource<BlackwhiteWonWedgesCombination>();
        public readonly EventSource<WheelReceivedEvent> GoldenWheelReceived = new EventSource<WheelReceivedEvent>();
        public readonly EventSource<RewardModel> FinalMilestoneWheelCollected = new EventSource<RewardModel>();
    }
}
