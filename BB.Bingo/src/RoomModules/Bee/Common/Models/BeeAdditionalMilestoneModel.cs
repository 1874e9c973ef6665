using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.Bee.Common.Models
{
    /// <summary>
    /// A side milestone at a single progress value; Type picks its look.
    /// </summary>
    internal class BeeAdditionalMilestoneModel
    {
        public readonly int Value;
        public readonly int Type;
        public readonly IReadOnlyList<RewardModel> Rewards;

        public BeeAdditionalMilestoneModel(int value, int type, IReadOnlyList<RewardModel> rewards)
        {
            Value = value;
            Type = type;
            Rewards = rewards;
        }
    }
}
