/*
 * Reward rarity levels, with Absent as 0 and Mythical as the highest value.
 */
namespace BB.Features.Models.Rewards
{
    public enum RewardRarity
    {
        Absent,
        Common,
        Uncommon,
        Rare,
        VeryRare,
        UltraRare,
        Mythical
    }
}
