/*
 * Tier progress with fixed tier numbers, maximum and rewards, and a Value that can change in
 * place.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Features.DiceMetaChallange.Infrastructure.Models
{
    public class TiersProgressModel
    {
        public readonly int CurrentTierNumber;
        public readonly int MaxTierNumber;
        public readonly int Max;
        public int Value;
        public readonly IReadOnlyList<RewardModel> Rewards;

        public TiersProgressModel(
            int currentTierNumber,
            int maxTierNumber,
            int max,
            int value,
            IReadOnlyList<RewardModel> rewards)
        {
            CurrentTierNumber = currentTierNumber;
            MaxTierNumber = maxTierNumber;
            Max = max;
            Value = value;
            Rewards = rewards;
        }

        /// <summary>
        /// Pre-increments Value and returns the new value, so 3 becomes 4 and 4 is returned. Max is
        /// not checked here, so Value can go past it.
        /// </summary>
        public int IncreaseLap() =>
            ++Value;
    }
}
