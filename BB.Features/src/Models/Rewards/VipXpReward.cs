/*
 * Read-only VIP XP amount paired with its percentage text as a string.
 */
namespace BB.Features.Models.Rewards
{
    public class VipXpReward
    {
        public readonly int VipXp;
        public readonly string VipXpPercentageText;

        public VipXpReward(int vipXp, string vipXpPercentageText)
        {
            VipXp = vipXp;
            VipXpPercentageText = vipXpPercentageText;
        }
    }
}
