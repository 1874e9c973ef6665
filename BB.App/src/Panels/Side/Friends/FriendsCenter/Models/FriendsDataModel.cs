/*
 * Exposes a flat array of friend models as a table. Its row and column counts come from a given
 * Size, not from the array length, and cells map onto the array row by row.
 */
using BB.Features.SocialNetwork.Friends.Models;
using Monosyne;
using Monosyne.MVC;
using System.Linq;

namespace BB.App.Panels.Side.Friends.FriendsCenter.Models
{
    public class FriendsDataModel : AbstractTableModel
    {
        /// <summary>
        /// True when any entry in the array is a FriendCenterMiztyModel.
        /// </summary>
        public bool HasMitzyModel => _friends.Any(f => f is FriendCenterMiztyModel);

        public FriendsDataModel(FriendsCenterUserModel[] friends, Size size)
        {
            _friends = friends;
            _size = size;
        }

        public override int RowsCount => _size.Height;

        public override int ColumnsCount => _size.Width;

        /// <summary>
        /// Row-major mapping: with width 4, row 2 column 1 maps to index 9. Cells past the array's
        /// end return null, so the last rows may be partly empty.
        /// </summary>
        public override object Data(Index index)
        {
            var arrayIndex = index.Row * ColumnsCount + index.Column;
            return arrayIndex >= _friends.Length ? null : _friends[arrayIndex];
        }

        #region Private fields

        private readonly FriendsCenterUserModel[] _friends;
        private readonly Size _size;

        #endregion
    }
}
