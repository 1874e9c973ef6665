/*
 * Turns a select response DTO into the domain model, passing the chosen reward and each unchosen
 * and processed reward through the shared reward converter.
 */
using BB.Features.ChooseYourReward.Common.Communication.Dto;
using BB.Features.Rewards.Converters;
using BB.Utils;
using System;
using System.Collections.Generic;

namespace BB.Features.ChooseYourReward.Common.Communication
{
  internal class ChooseYourRewardSelectModelConverter : IChooseYourRewardSelectModelConverter
  {
    private readonly IRewardConverter _rewardConverter;

    public ChooseYourRewardSelectModelConverter(IRewardConverter rewardConverter) =>
      this._rewardConverter = rewardConverter;

    /// <summary>
    /// The chosen reward is converted alone, and each array is mapped element by element into a new
    /// array, keeping the order of the response.
    /// </summary>
    public ChooseYourRewardSelectModel Convert(ChooseYourRewardSelectResponseDto dto) => new ChooseYourRewardSelectModel(this._rewardConverter.Convert(dto.chosenReward), ((IReadOnlyCollection<Features.Communication.Rewards.Dto.RewardDto>) dto.unchosenRewards).SelectArray<Features.Communication.Rewards.Dto.RewardDto, Features.Models.Rewards.RewardModel>((Func<Features.Communication.Rewards.Dto.RewardDto, Features.Models.Rewards.RewardModel>) (d => this._rewardConverter.Convert(d))), ((IReadOnlyCollection<Features.Communication.Rewards.Dto.RewardDto>) dto.processedRewards).SelectArray<Features.Communication.Rewards.Dto.RewardDto, Features.Models.Rewards.RewardModel>((Func<Features.Communication.Rewards.Dto.RewardDto, Features.Models.Rewards.RewardModel>) (d => this._rewardConverter.Convert(d))));
  }
}
