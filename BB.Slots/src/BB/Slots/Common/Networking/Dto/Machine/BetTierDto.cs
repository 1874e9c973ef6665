/*
 * Holds one bet tier's integer fields as received in machine data.
 */
namespace BB.Slots.Common.Networking.Dto.Machine
{
    public class BetTierDto
    {
        public int bet;
        public int tier; 
        public int levelScalar;
        public int levelUnlock;
        public int groupId;
        public int count;
        public int redoAvailable;
    }
}
