/*
 * Rewards shown for a mode; the Has flags are true only for positive amounts.
 */
namespace BB.Bingo.RoomBasis.Bff.Common.Models
{
    public class ScreenRewardsModel
    {
        public int Credits;
        public int Coins;
        public int Xp;
        public bool HasCredits => Credits > 0;
        public bool HasCoins => Coins > 0;
    }
}
