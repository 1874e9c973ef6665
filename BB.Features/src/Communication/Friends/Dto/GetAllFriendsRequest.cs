/*
 * Body for friends/getAll. FriendsApi sets filter as lowercase text, message and reward types as
 * ints, and a reward.
 */
using BB.Features.Communication.Common.Model;
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Communication.Friends.Dto
{
  public class GetAllFriendsRequest : AuthenticatedRequestBase
  {
    public string filter;
    public int messageType;
    public int rewardType;
    public RewardDto reward;
  }
}
