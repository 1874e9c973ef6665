/*
 * One wheel field: its action and stage field ids, uncovered flag and positioned rewards.
 */
namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class BigWinWheelFieldModel
    {
        public int ActionId;
        public bool IsUncovered;
        public int StageFieldId;
        public BigWinWheelRewardModel[] Rewards;
    }
}
