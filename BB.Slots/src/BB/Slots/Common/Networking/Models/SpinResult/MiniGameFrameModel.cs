/*
 * Pick-game frame holding a mini-game state and rewards; IsPlayed is read-write, and HasRewards is
 * false for null or empty rewards.
 */
using BB.Features.Models.Rewards;
using BB.Utils;

namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class MiniGameFrameModel : FrameModel, IPickGameFrame
    {
        public MiniGameStateModel ScatterState;
        public RewardModel[] Rewards;

        public bool IsPlayed { get; set; }
        public bool HasRewards => !Rewards.IsNullOrEmpty();
    }
}
