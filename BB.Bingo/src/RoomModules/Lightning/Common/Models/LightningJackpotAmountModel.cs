/*
 * Holds a jackpot amount and its double-promo amount for one jackpot type. The type is fixed, but
 * both int amounts stay writable after construction.
 */
namespace BB.Bingo.RoomModules.Lightning.Common.Models
{
    internal class LightningJackpotAmountModel
    {
        public readonly LightningJackpotType JackpotType;

        public int Amount;

        public int DoublePromoAmount;

        public LightningJackpotAmountModel(LightningJackpotType jackpotType, int amount, int doublePromoAmount)
        {
            JackpotType = jackpotType;
            Amount = amount;
            DoublePromoAmount = doublePromoAmount;
        }
    }
}
