/*
 * Maps two kinds of transport object, a reward DTO and a Sku reward DTO, onto the shared
 * RewardModel.
 */
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Models.Rewards;

namespace BB.Features.Rewards.Converters
{
    public interface IRewardConverter
    {
        RewardModel Convert(RewardDto dto);
        RewardModel Convert(SkuRewardDto dto);
    }
}
