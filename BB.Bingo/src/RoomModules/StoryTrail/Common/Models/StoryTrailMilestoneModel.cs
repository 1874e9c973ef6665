/*
 * Reward point at a position, with a type code and its rewards. IsCollected is its only mutable
 * member and starts as false.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.StoryTrail.Common.Models
{
    internal class StoryTrailMilestoneModel
    {
        public readonly int Position;
        public readonly int Type;
        public bool IsCollected { get; set; }
        public readonly IReadOnlyList<RewardModel> Rewards;
        public StoryTrailMilestoneModel(int position, int type, IReadOnlyList<RewardModel> rewards)
        {
            Position = position;
            Type = type;
            Rewards = rewards;
        }
    }
}
