/*
 * Immutable obstacle on a level: its string Id, its number, the tool type and amount needed, its
 * rewards, and two tooltip flags, one for completion and one general. All values are set once by
 * the constructor, and the rewards list is kept by reference.
 */
using System;
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.ObstacleTrail.Common.Models
{
    public class ObstacleTrailObstacleModel
    {
        public readonly String Id;
        public readonly bool ShowCompletionTooltip;
        public readonly int Number;
        public readonly int ToolAmountNeeded;
        public readonly int ToolTypeNeeded;
        public readonly IReadOnlyList<RewardModel> Rewards;
        public readonly bool ShowTooltip;

        public ObstacleTrailObstacleModel(
            string id,
            bool showCompletionTooltip,
            int number,
            int toolAmountNeeded,
            int toolTypeNeeded,
            IReadOnlyList<RewardModel> rewards,
            bool showTooltip)
        {
            Id = id;
            ShowCompletionTooltip = showCompletionTooltip;
            Number = number;
            ToolAmountNeeded = toolAmountNeeded;
            ToolTypeNeeded = toolTypeNeeded;
            Rewards = rewards;
            ShowTooltip = showTooltip;
        }
    }
}
