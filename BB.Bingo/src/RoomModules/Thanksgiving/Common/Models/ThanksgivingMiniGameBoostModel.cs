/*
 * Boost data for one mini-game level: whether the booster is active, its value, balanced boost
 * progress and whether the boost completed the level. The values are stored without checks.
 */
namespace BB.Bingo.RoomModules.Thanksgiving.Common.Models
{
    internal class ThanksgivingMiniGameBoostModel
    {
        public readonly bool IsBoosterActive;
        public readonly int BoostValue;
        public readonly int BalancedBoostProgress;
        public readonly bool IsLevelCompletedByBoost;

        public ThanksgivingMiniGameBoostModel(bool isBoosterActive, int boostValue, int balancedBoostProgress, bool isLevelCompletedByBoost)
        {
            IsBoosterActive = isBoosterActive;
            BoostValue = boostValue;
            BalancedBoostProgress = balancedBoostProgress;
            IsLevelCompletedByBoost = isLevelCompletedByBoost;
        }
    }
}
