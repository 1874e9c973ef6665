/*
 * Fixed pair of an XP amount and a VIP flag, which IncreaseLevelProgressAction reads to size and
 * style its animation.
 */
namespace BB.Features.RoundResults.Actions
{
    public class XpProgressInfo
    {
        public readonly long Amount;

        public readonly bool IsVipXp;

        public XpProgressInfo(long amount, bool isVipXp)
        {
            Amount = amount;
            IsVipXp = isVipXp;
        }
    }
}
