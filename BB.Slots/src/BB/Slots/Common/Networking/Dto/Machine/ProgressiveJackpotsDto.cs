/*
 * The same jackpot and tier arrays as the plugin data, plus a buffer value.
 */
namespace BB.Slots.Common.Networking.Dto.Machine
{
    public class ProgressiveJackpotsDto
    {
        public int buffer;
        public ProgressiveJackpotDto[] jackpots;
        public ProgressiveJackpotTierDto[] tiers;
    }
}
