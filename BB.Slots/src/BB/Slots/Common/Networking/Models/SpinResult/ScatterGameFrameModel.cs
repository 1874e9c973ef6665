/*
 * A pick-game frame with the scatter state, rewards and a settable IsPlayed flag; HasRewards is
 * false for null or empty rewards.
 */
using BB.Utils;

namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class ScatterGameFrameModel : FrameModel, IPickGameFrame
    {
        public bool IsPlayed { get; set; }

        public ScatterStateModel ScatterState;
        public BB.Features.Models.Rewards.RewardModel[] Rewards;

        public bool HasRewards => !Rewards.IsNullOrEmpty();
    }
}
