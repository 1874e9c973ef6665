/*
 * Describes one bet interval with its min and max bet, step, owning group and apparatus ids, and
 * display text.
 */
namespace BB.Slots.Common.Networking.Dto.Machine
{
    public class BetIntervalDto
    {
        public int maxBet;
        public int wheelRedoAvailable;
        public int bwwBet;
        public int groupId;
        public string text;
        public string pictId;
        public int minBet;
        public int id;
        public int wheelsCount;
        public int apparatusId;
        public int step;

        public int chestType;
    }
}
