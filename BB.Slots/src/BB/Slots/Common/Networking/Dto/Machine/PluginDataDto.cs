/*
 * Plugin payload holding progressive jackpot definitions and their tier settings.
 */
namespace BB.Slots.Common.Networking.Dto.Machine
{
    public class PluginDataDto
    {
        public ProgressiveJackpotDto[] jackpots;
        public ProgressiveJackpotTierDto[] tiers;
    }
}
