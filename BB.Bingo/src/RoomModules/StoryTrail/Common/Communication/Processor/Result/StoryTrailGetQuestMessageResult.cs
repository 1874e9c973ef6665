/*
 * Result of a get-quest request as handed on by the message processor. It carries the cycle,
 * required item count and rewards. On failure it holds zeros and null rewards, and IsSuccess is
 * false.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.StoryTrail.Common.Communication.Processor.Result
{
    internal class StoryTrailGetQuestMessageResult : StoryTrailMessageResult
    {
        /// <summary>
        /// Shared success instance whose fields are all defaults: cycle 0, zero required items and
        /// null rewards.
        /// </summary>
        public static readonly StoryTrailGetQuestMessageResult Success = new StoryTrailGetQuestMessageResult();
        public readonly int Cycle;
        public readonly int RequiredItemsCount;
        public readonly IReadOnlyList<RewardModel> Rewards;
        public StoryTrailGetQuestMessageResult(
            int cycle = 0,
            int requiredItemsCount = 0,
            IReadOnlyList<RewardModel> rewards = null,
            string errorMessage = null) : base(errorMessage)
        {
            Cycle = cycle;
            RequiredItemsCount = requiredItemsCount;
            Rewards = rewards;
        }
    }
}
