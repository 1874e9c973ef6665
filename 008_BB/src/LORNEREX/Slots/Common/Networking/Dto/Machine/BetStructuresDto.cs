namespace LORNEREX.Slots.Common.Networking.Dto.Machine
{
    public class BetStructuresDto
    {
        public BetTierDto[] betTiers;
    }
}
