/*
 * Immutable pair of coin and credit amounts that the daily bonus controller passes to the popup
 * when showing it.
 */
namespace BB.Features.BlitzyFortune.Modules.DailyBonus.Communication.Model
{
    internal class DailyBonusModel 
    {
        public readonly int Coins;
        public readonly int Credits;
        
        public DailyBonusModel(int coins, int credits)
        {
            Coins = coins;
            Credits = credits;
        }
    }
}
