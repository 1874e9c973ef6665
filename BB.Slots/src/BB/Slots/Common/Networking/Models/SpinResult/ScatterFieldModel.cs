
/*
 * One pick-game field: its id, action code, uncovered flag and rewards.
 */
namespace BB.Slots.Common.Networking.Models.SpinResult
{
    public class ScatterFieldModel
    {
        public int FieldId;
        public int Action;
        public bool IsUncovered;
        public BB.Features.Models.Rewards.RewardModel[] Rewards;
    }
}
