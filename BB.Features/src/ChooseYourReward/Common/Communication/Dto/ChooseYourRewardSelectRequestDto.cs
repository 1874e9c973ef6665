/*
 * Request body naming the reward option chosen for a given uuid.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.ChooseYourReward.Common.Communication.Dto
{
  internal class ChooseYourRewardSelectRequestDto : AuthenticatedRequestBase
  {
    public string uuid;
    public int setOptionId;
  }
}
