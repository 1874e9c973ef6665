/*
 * Select response: the chosen reward, the rewards not chosen, and the processed rewards.
 */
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using System.Collections.Generic;

namespace BB.Features.ChooseYourReward.Common.Communication.Dto
{
  internal class ChooseYourRewardSelectResponseDto : 
    IDataEnumerator<RewardDto>
  {
    public RewardDto chosenReward;
    public RewardDto[] unchosenRewards;
    public RewardDto[] processedRewards;

    /// <summary>
    /// Enumerates only processedRewards; the chosen and unchosen rewards are not included.
    /// </summary>
    public IEnumerable<RewardDto> Enumerate() => (IEnumerable<RewardDto>) this.processedRewards;
  }
}
