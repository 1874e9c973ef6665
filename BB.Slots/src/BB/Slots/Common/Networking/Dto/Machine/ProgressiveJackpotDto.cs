/*
 * Identifies one progressive jackpot by id and gives its integer reset value.
 */
namespace BB.Slots.Common.Networking.Dto.Machine
{
    public class ProgressiveJackpotDto
    {
        public int jackpotId;
        public int resetValue;
    }
}
