/*
 * Defines one bet tier: the bet, tier number, level scalar and unlock level, group, count and redo
 * flag.
 */
namespace BB.Slots.Common.Networking.Models.Machine
{
    public class BetTierModel
    {
        public int Bet;
        public int Tier;
        public int LevelScalar;
        public int LevelUnlock;
        public int GroupId;
        public int Count;
        public bool IsRedoAvailable;
    }
}
