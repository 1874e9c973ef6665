/*
 * A frame that carries only a list of rewards.
 */
namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class RewardsV2FrameModel : FrameModel
    {
        public BB.Features.Models.Rewards.RewardModel[] Rewards { get; set; }
    }
}
