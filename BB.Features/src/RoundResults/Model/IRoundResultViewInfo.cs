/*
 * Holds round result view data: the user's level and xp, plus reward values raised by type and
 * amount, where itemId defaults to -1.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.RoundResults.Model
{
    public interface IRoundResultViewInfo
    {
        long UserLevel { get; set; }
        long UserXp { get; set; }

        void IncreaseValueForRewardWithType(RewardType type, long amount, int itemId = -1);
    }
}
