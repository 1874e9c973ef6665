/*
 * Keeps every winner in one list kept in comparer order, with no separate top group. The top
 * capacity never changes: both Try methods return false and SetTopPlacesCount does nothing.
 * IsWinner matches by Id only, so a different instance with the same Id also counts.
 */
using System.Collections.Generic;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Utils;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top
{
    internal class WinnerStrategyMobile : IWinnerStrategy
    {
        private const int DefaultCapaticy = 50;

        public IReadOnlyList<RankUser> Winners
        {
            get => _winners;
        }

        public int Count
        {
            get => Winners.Count;
        }

        public RankUser this[int index]
        {
            get => _winners[index];
        }

        public bool IsWinner(RankUser user)
        {
            return _winners.Exists(u => u.Id == user.Id);
        }

        public int Add(RankUser user, IComparer<RankUser> comparer)
        {
            return _winners.AddSorted(user, comparer);
        }

        /// <summary>
        /// Returning false means RemoveItemFromTopPanel never re-adds a removed top user on this
        /// strategy.
        /// </summary>
        public bool TryDecreaseTopCapacity(IComparer<RankUser> comparer)
        {
            return false;
        }

        public bool TryIncreaseTopCapacity()
        {
            return false;
        }

        public void Clear()
        {
            _winners.Clear();
        }

        public void SetTopPlacesCount(int count)
        {
        }
        
        private readonly List<RankUser> _winners = new List<RankUser>(DefaultCapaticy);
    }
}
