using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.Bee.Common.Models
{
    /// <summary>
    /// A stretch of the bee's map from StartValue to EndValue (in progress points); reaching
    /// EndValue pays its rewards.
    /// </summary>
    internal class BeeMilestoneModel
    {
        public readonly int Id;
        public readonly int StartValue;
        public readonly int EndValue;
        public readonly IReadOnlyList<RewardModel> Rewards;

        public BeeMilestoneModel(int id, int startValue, int endValue, IReadOnlyList<RewardModel> rewards)
        {
            Id = id;
            StartValue = startValue;
            EndValue = endValue;
            Rewards = rewards;
        }
    }
}
