using System.Linq;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;

namespace BB.Bingo.Common.Models.Mods.DaubOMeter
{
    /// <summary>
    /// One tier of the daub-o-meter as the room service delivers it: the daubs that fill it and
    /// the prizes it gives.
    /// </summary>
    public class DaubOMeterTierModel
    {
        public int totalDaubsToComplete;
        public RewardDto[] rewards;

        /// <summary>
        /// The given daub count as a percent of this tier's total.
        /// </summary>
        public int GetProgressPercent(int progress)
        {
            return progress * 100 / totalDaubsToComplete;
        }

        public RewardModel[] GetRewardsModels()
        {
            return (rewards ?? new RewardDto[0]).Select(RewardDataConverter.ToModel).ToArray();
        }
    }
}
