/*
 * Configuration of one side mission: its id, numeric goal, rewards and target header text. Its
 * progress is kept separately in SideMissionProgressModel, which also carries an int Id.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Features.Dice.Communication.Models.GetData
{
    public class SideMissionConfigurationModel
    {
        public readonly int Id;
        public readonly int Goal;
        public readonly IReadOnlyList<RewardModel> Rewards;
        public readonly string TargetHeader;

        public SideMissionConfigurationModel(int id, int goal, IReadOnlyList<RewardModel> rewards, string targetHeader)
        {
            Id = id;
            Goal = goal;
            Rewards = rewards;
            TargetHeader = targetHeader;
        }
    }
}
