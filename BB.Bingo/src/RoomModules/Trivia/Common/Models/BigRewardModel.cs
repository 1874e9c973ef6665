/*
 * Immutable big reward figures for a tier: the current amount, the previous amount and whether a
 * promotion is active.
 */
namespace BB.Bingo.RoomModules.Trivia.Common.Models
{
    internal class BigRewardModel
    {
        public readonly int OldAmount;

        public BigRewardModel(int amount, int oldAmount, bool isPromoActive)
        {
            OldAmount = oldAmount;
            Amount = amount;
            IsPromotionActive = isPromoActive;
        }

        public bool IsPromotionActive { get; }

        public int Amount { get; }
    }
}
