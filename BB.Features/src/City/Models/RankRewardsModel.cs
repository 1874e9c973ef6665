/*
 * Holds coin and credit amounts for one rank, as ints fixed by the constructor.
 */
namespace BB.Features.City.Models
{
    public class RankRewardsModel 
    {
        public readonly int Coins;
        public readonly int Credits;

        public RankRewardsModel(
            int coins, 
            int credits)
        {
            this.Coins = coins;
            this.Credits = credits;
        }
    }
}
