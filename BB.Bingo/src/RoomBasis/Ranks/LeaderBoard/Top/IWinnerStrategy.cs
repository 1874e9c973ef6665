/*
 * Keeps an indexable list of winning rank users, with a count, a membership test, comparer-driven
 * adding and capacity decrease, a capacity increase, clearing, and a settable number of top
 * places.
 */
using System.Collections.Generic;
using BB.Bingo.RoomBasis.Ranks.Common.Models;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top
{
    internal interface IWinnerStrategy
    {
        IReadOnlyList<RankUser> Winners { get; }

        int Count { get; }


        RankUser this[int index] { get; }


        bool IsWinner(RankUser user);

        int Add(RankUser user, IComparer<RankUser> comparer);

        bool TryDecreaseTopCapacity(IComparer<RankUser> comparer);

        bool TryIncreaseTopCapacity();

        void Clear();

        void SetTopPlacesCount(int count);
    }
}
