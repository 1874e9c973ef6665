/*
 * Bingo prize table: each reward holds its place and amounts, and the rewards collection hands
 * them out in list order, marking each one as won.
 */
using System.Collections.Generic;
using System.Linq;

namespace BB.Features.FtueRound.Models
{
    public class FtueBingoReward
    {
        public readonly int Place;

        public readonly int Coins;

        public readonly int Credits;

        public readonly int Xp;

        public FtueBingoReward(int place, int coins, int credits, int xp)
        {
            Place = place;
            Coins = coins;
            Credits = credits;
            Xp = xp;
        }

        public bool IsWon { get; set; }
    }

    public class FtueBingoRewards
    {
        private int _counter;

        public readonly IReadOnlyList<FtueBingoReward> AllRewards;

        public FtueBingoRewards(IReadOnlyList<FtueBingoReward> bingoRewards)
        {
            AllRewards = bingoRewards;
        }

        /// <summary>
        /// Counts the rewards not yet won; HasBingos stays true while any remain.
        /// </summary>
        public int BingoLeft => AllRewards.Count(x => !x.IsWon);

        public bool HasBingos => BingoLeft > 0;

        public FtueBingoReward WinReward()
        {
            // Must not be called once every reward is won, because the counter would index past
            // the end of the list.
            var reward = AllRewards[_counter++];
            reward.IsWon = true;
            return reward;
        }
    }
}
