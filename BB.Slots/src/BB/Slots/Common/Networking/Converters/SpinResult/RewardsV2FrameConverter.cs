/*
 * Converts a rewards V2 frame by passing each reward DTO through RewardDataConverter.ToModel in
 * order, on top of the base model from FrameConverterUtils.CreateFrameModel.
 */
using System.Linq;

//ReSharper disable once CheckNamespace
using BB.Slots.Common.Networking.Dto.SpinResult;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;
using Core.Utils;

namespace BB.Slots.Common.Networking.Converters.SpinResult
{
    public static class RewardsV2FrameConverter
    {
        public static RewardsV2FrameModel ToModel(this RewardsV2FrameDto dto)
        {
            var model = FrameConverterUtils.CreateFrameModel<RewardsV2FrameModel>(dto);
            // A null rewards list becomes Array<RewardModel>.Empty instead of leaving Rewards
            // null.
            model.Rewards = dto.rewards != null
                ? dto.rewards.Select(r => RewardDataConverter.ToModel(r)).ToArray()
                : Array<RewardModel>.Empty;
            
            return model;
        }
    }
}
