/*
 * Pick-game frame for bonus wheels, carrying the wheels, shared mini-game data and rewards.
 * IsPlayed is a read-write property rather than a plain field; HasRewards is false for null or
 * empty rewards, and HasCommonData is false only for null data.
 */
using BB.Features.Models.Rewards;
using BB.Utils;

namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class BonusWheelFrameModel : FrameModel, IPickGameFrame
    {
        public BonusWheelModel[] Wheels;
        public MiniGameCommonDataModel CommonData;
        public RewardModel[] Rewards;

        public bool IsPlayed { get; set; }
        public bool HasRewards => !Rewards.IsNullOrEmpty();
        public bool HasCommonData => CommonData != null;
    }
}
