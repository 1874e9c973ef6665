/*
 * Table model for a single-column rank list. Its rows are the winners held by the winner strategy
 * followed by every non-winner in a sorted user list. The row count is cached, and every insert or
 * removal notice resets it. Row lookups walk the winners first and then the user list. Additions
 * keep their order through one shared comparer; winner inserts raise WinnerUpdate, and clearing
 * raises FlushWinners.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Room.Rank.Common;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top;
using BB.Utils;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;

namespace BB.Bingo.RoomBasis.Ranks.Common.Models
{
    internal class RankUserTableModel: AbstractTableModel
    {
        private const int DefaultCapacity = 100;
        /// <summary>
        /// Sentinel meaning the row count must be recomputed; real counts are never negative.
        /// </summary>
        private const int EmptyCountCache = -1;
        private const AbstractTableModel.ModelDataChangedRoles UpdateItemRoles = (AbstractTableModel.ModelDataChangedRoles) 22;

        private readonly IWinnerStrategy _winnerStrategy;
        private readonly IComparer<RankUser> _comparer = new UserListComparer();
        private readonly List<RankUser> _userList = new List<RankUser>(DefaultCapacity);
        private int _rowsCount = EmptyCountCache;
        
        public event Action<int, RankUser> WinnerUpdate = delegate{};
        public event Action FlushWinners = delegate{};
        
        
        public RankUserTableModel(IWinnerStrategy winnerStrategy)
        {
            _winnerStrategy = winnerStrategy;
        }

        public override int RowsCount
        {
            get
            {
                if (_rowsCount == EmptyCountCache)
                {
                    // With 3 winners and 10 listed users of whom 2 are winners, this gives 3 + 8 =
                    // 11 rows.
                    _rowsCount = _winnerStrategy.Winners.Count + UsersList.Count(user => !IsWinner(user));
                }
                return _rowsCount;
            }
        }
        public override int ColumnsCount => 1;

        public IReadOnlyList<RankUser> Winners => _winnerStrategy.Winners;
        public IReadOnlyCollection<RankUser> UsersList => _userList;

        public override object Data(Index index)
        {
            return GetByGeneralIndex(index.Row);
        }

        public bool IsWinner(RankUser user)
        {
            return _winnerStrategy.IsWinner(user);
        }

        public void AddUser(RankUser user)
        {
            var insertIndex = AddUserInternal(user);
            // A negative index means the user id was already listed and nothing was inserted.
            if (insertIndex >= 0)
            {
                OnRowsInsertedInternal(insertIndex);
            }
        }

        public void AddUserRange(RankUser[] users)
        {
            foreach (var user in users)
            {
                // Each added user raises its own insert notice; users already listed are skipped.
                AddUser(user);
            }
        }

        public void RemoveUser(int userId)
        {
            var removed = _userList.RemoveAll(u => u.Id == userId);
            // Removal is reported at row 0 with the number of entries that matched the id.
            OnRowRemovedInternal(0, removed);
        }

        public int AddWinnerRange(IEnumerable<RankUser> users)
        {
            var inserted = 0;
            var insertIndex = -1;
            foreach (var user in users)
            {
                // Only the last returned position is reported and returned.
                insertIndex = _winnerStrategy.Add(user, _comparer);
                inserted++;
            }
            
            // The insert notice covers every user passed, starting at that last position.
            OnRowsInsertedInternal(insertIndex, inserted);
            return insertIndex;
        }

        public int AddWinner(RankUser user)
        {
            var insertPosition = _winnerStrategy.Add(user, _comparer);
            
            // A non-negative position is reported as one inserted row; a negative one is reported
            // as one row removed at the top.
            if (insertPosition >= 0)
            {
                OnRowsInsertedInternal(insertPosition, 1);
                OnWinner(insertPosition, user);
            }
            else
            {
                OnRowRemovedInternal(0, 1);
            }
            
            return insertPosition;
        }

        public void UpdateItem(int index, int role)
        {
            // Start and end are the same cell, so only column 0 of that row is reported changed,
            // always with UpdateItemRoles.
            OnDataChanged(CreateIndex(index, 0), CreateIndex(index, 0), UpdateItemRoles);
        }

        public void ClearWinners()
        {
            // The count is read before clearing so the removal notice covers every winner row.
            var removed = _winnerStrategy.Count;
            _winnerStrategy.Clear();
            OnRowRemovedInternal(0, removed);
            FlushWinners();
        }

        public bool TryDecreaseTopCapacity()
        {
            var added = _winnerStrategy.TryDecreaseTopCapacity(_comparer);
            // A true result is reported as one row inserted at row 0.
            if (added)
            {
                OnRowsInsertedInternal(0, 1);
            }
            return added;
        }

        public bool TryIncreaseTopCapacity()
        {
            var removed = _winnerStrategy.TryIncreaseTopCapacity();
            // A true result is reported as one row removed at row 0.
            if (removed)
            {
                OnRowRemovedInternal(0, 1);
            }
            return removed;
        }

        private RankUser GetByGeneralIndex(int index)
        {
            if (index < _winnerStrategy.Count)
            {
                return _winnerStrategy[index];
            }
            
            // The accumulator starts one below the winner count and rises on each non-winner, so
            // with 2 winners, row 2 is the first non-winner in the list. Rows past the end return
            // null.
            var accumulatorIndex = _winnerStrategy.Count - 1;
            foreach (var user in UsersList)
            {
                if (!IsWinner(user))
                {
                    accumulatorIndex++;
                }

                if (accumulatorIndex == index)
                {
                    return user;
                }
            }

            return null;
        }

        private int AddUserInternal(RankUser user)
        {
            var insertIndex = -1;
            var exists = _userList.Exists(u => u.Id == user.Id);
            if (!exists)
            {
                // AddSorted places the user by the comparer and returns the position used for the
                // insert notice.
                insertIndex = _userList.AddSorted(user, _comparer);
            }
            return insertIndex;
        }

        private void OnWinner(int index, RankUser user)
        {
            WinnerUpdate(index, user);
        }

        private void OnRowsInsertedInternal(int index, int count = 1)
        {
            // Every notice also drops the cached count, so the next RowsCount read recomputes it.
            OnRowsInserted(index, count);
            FlushCountCache();
        }
        
        private void OnRowRemovedInternal(int index, int count)
        {
            OnRowsRemoved(index, count);
            FlushCountCache();
        }

        private void FlushCountCache()
        {
            _rowsCount = EmptyCountCache;
        }
    }
}
