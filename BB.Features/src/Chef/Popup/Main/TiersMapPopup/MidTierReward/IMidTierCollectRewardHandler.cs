/*
 * Declares one awaitable collect step that takes a ControllerBase, the RewardModel and the
 * MidTierRewardPopupResult from the collect animator.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Models.Rewards;

namespace BB.Features.Chef.Popup.Main.TiersMapPopup.MidTierReward
{
    internal interface IMidTierCollectRewardHandler
    {
		Task CollectMidTierRewardAsync(
            ControllerBase controller,
            RewardModel reward,
            MidTierRewardPopupResult rewardPopupResult);
    }
}
