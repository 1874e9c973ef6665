/*
 * The current round sent by open. Its tiers may be null.
 */
namespace BB.Features.Craft.Common.Communication.Dto
{
    internal class CraftRoundDto
    {
        public int roundNumber;
        public string roundThemeName;
        public CraftTierDto[] tiers;
    }
}
