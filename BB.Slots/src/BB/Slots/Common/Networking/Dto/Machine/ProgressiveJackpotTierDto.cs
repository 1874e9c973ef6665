/*
 * Per-tier jackpot settings: the tier number, its eligibility and an integer reset multiplier.
 */
namespace BB.Slots.Common.Networking.Dto.Machine
{
    public class ProgressiveJackpotTierDto
    {
        public int tier;
        public JackpotEligibility jackpotEligibility;
        public int resetMultiplier;
    }
}
