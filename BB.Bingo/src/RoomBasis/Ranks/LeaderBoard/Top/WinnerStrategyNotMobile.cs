/*
 * Splits winners into two lists. Users whose rank falls within the current top-place count go into
 * _topWinners, kept in insertion order, while all others go into the comparer-sorted _winners,
 * which alone backs Winners, Count and the indexer. Decreasing or increasing the top capacity
 * moves one user between the lists. IsWinner checks both lists by Id.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Utils;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top
{
    internal class WinnerStrategyNotMobile : IWinnerStrategy
    {
        private const int DefaultCapacity = 50;
        private readonly List<RankUser> _topWinners = new List<RankUser>(3);
        private readonly List<RankUser> _winners = new List<RankUser>(DefaultCapacity);
        private int _topPlacesCount = 3;
        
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
            return _topWinners.Exists(u => u.Id == user.Id) || _winners.Exists(u => u.Id == user.Id);
        }
    
        public int Add(RankUser user, IComparer<RankUser> comparer)
        {
            // With a count of 3, rank 4 is inserted into the sorted list, while rank 2 (or 0) goes
            // to the top list and returns -1.
            if (user.Rank > _topPlacesCount)
            {
                return _winners.AddSorted(user, comparer);
            }

            _topWinners.Add(user);
            return -1;
        }

        /// <summary>
        /// At zero it returns false and moves nothing. Otherwise the most recently added top winner
        /// moves into the sorted list. The count never drops below 0.
        /// </summary>
        public bool TryDecreaseTopCapacity(IComparer<RankUser> comparer)
        {
            bool success = _topPlacesCount != 0;
            if (success)
            {
                RankUser movedToWinners = _topWinners.LastOrDefault();
                if (movedToWinners != null)
                {
                    _winners.AddSorted(movedToWinners, comparer);
                    _topWinners.Remove(movedToWinners);
                }
            }

            _topPlacesCount = System.Math.Max(0, _topPlacesCount - 1);
            return success;
        }

        /// <summary>
        /// Always returns true and has no upper bound. The first user of the sorted list, if any,
        /// moves to the top list.
        /// </summary>
        public bool TryIncreaseTopCapacity()
        {
            RankUser movedToTopWinners = _winners.FirstOrDefault();
            if (movedToTopWinners != null)
            {
                _winners.Remove(movedToTopWinners);  
                _topWinners.Add(movedToTopWinners);
            }

            _topPlacesCount++;
            return true;
        }

        public void Clear()
        {
            _topWinners.Clear();
            _winners.Clear();
        }

        /// <summary>
        /// Replaces the count without moving users already in either list.
        /// </summary>
        public void SetTopPlacesCount(int count)
        {
            _topPlacesCount = count;
        }
    }
}
