/*
 * Holds the event reward list, set once by the constructor as a read-only reference.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Features.Dice.Communication.Models.GetData
{
    public class DiceEventDataModel
    {
        public readonly IReadOnlyList<RewardModel> Rewards;

        public DiceEventDataModel(IReadOnlyList<RewardModel> rewards)
        {
            this.Rewards = rewards;
        }
    }
}
