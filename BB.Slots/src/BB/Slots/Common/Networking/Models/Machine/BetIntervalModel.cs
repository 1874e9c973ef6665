/*
 * Describes one bet interval from MinBet to MaxBet, with its step, group, apparatus, wheel count
 * and display text; BetStructureV2Model entries refer to it through BetIntervalId.
 */
namespace BB.Slots.Common.Networking.Models.Machine
{
    public class BetIntervalModel
    {
        public int MaxBet;
        public bool IsWheelRedoAvailable;
        public int BwwBet;
        public int GroupId;
        public string Text;
        public string PictureId;
        public int MinBet;
        public int Id;
        public int WheelsCount;
        public int ApparatusId;
        public int Step;
        public int RewardSubType;
    }
}
