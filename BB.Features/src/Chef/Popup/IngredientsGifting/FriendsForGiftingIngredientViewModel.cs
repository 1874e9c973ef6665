/*
 * Table model for a friends grid that loads page by page: rows are sized for the full total count,
 * while only some friends may be held so far. Data maps a cell to a flat position and returns null
 * past the total. It raises NextFriendsRequired when a cell beyond the loaded friends is read, so
 * the owner can append more through AddFriends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.GiftCenter.Models;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;

namespace BB.Features.Chef.Popup.IngredientsGifting
{
    internal class FriendsForGiftingIngredientViewModel : AbstractTableModel
    {
        private readonly List<FriendViewModel> _friends = new List<FriendViewModel>();
        private int _totalCount;
        private int _rowsCount;

        public event Action NextFriendsRequired = () => { };

        public FriendsForGiftingIngredientViewModel(int friendsPerRow)
        {
            ColumnsCount = friendsPerRow;
        }

        public override int RowsCount => _rowsCount;
        public override int ColumnsCount { get; }
        public int ActualCount => _friends.Count;

        public IEnumerable<FriendViewModel> SelectedFriends => _friends.Where(friend => friend.IsSelected);

        public IReadOnlyCollection<FriendViewModel> Friends => _friends;

        public override object Data(Index index)
        {
            // Cells map row-major. With 4 columns, cell (2,1) maps to friend 9.
            var actualFriendIndex = index.Row * ColumnsCount + index.Column;

            if (_totalCount == 0 || actualFriendIndex >= _totalCount)
            {
                return null;
            }

            // Each read of a cell that is not loaded raises the event again and returns null for
            // now.
            if (actualFriendIndex >= ActualCount)
            {
                NextFriendsRequired();
            }
            else
            {
                return _friends[actualFriendIndex];
            }

            return null;
        }

        public void SetFriends(IEnumerable<FriendViewModel> friends, int totalCount)
        {
            _friends.Clear();
            _friends.AddRange(friends);
            _totalCount = totalCount;
            // The count is rounded up so a partial last row still counts: 10 friends in rows of 4
            // give 3 rows.
            _rowsCount = (int) Math.Ceiling(_totalCount / (double) ColumnsCount);

            Invalidate();
        }

        public void AddFriends(IEnumerable<FriendViewModel> friends)
        {
            // This appends friends without changing the total or the row count set by SetFriends.
            _friends.AddRange(friends);

            Invalidate();
        }
    }
}
