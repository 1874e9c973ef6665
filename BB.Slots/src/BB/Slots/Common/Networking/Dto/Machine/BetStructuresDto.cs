/*
 * Wraps the list of bet tiers for one bet structure.
 */
namespace BB.Slots.Common.Networking.Dto.Machine
{
    public class BetStructuresDto
    {
        public BetTierDto[] betTiers;
    }
}
