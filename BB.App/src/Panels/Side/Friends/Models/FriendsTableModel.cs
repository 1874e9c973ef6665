/*
 * Maps a row and column position to a FriendViewModel stored in a flat array. It hands the view a
 * FriendData, which is empty for cells past the end of the array or holding null.
 */
using BB.Features.Infra;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;

namespace BB.App.Panels.Side.Friends.Models
{
	public class FriendsTableModel : TableModel<FriendViewModel>
	{
		public FriendsTableModel(int rowsCount, int columnsCount, FriendViewModel[] items)
			: base(rowsCount, columnsCount, items)
		{
		}

		public override object Data(Index index)
		{
			int i = GetLinearIndex(index);
			if (i < Items.Length && Items[i] != null)
			{
				return new FriendData(Items[i]);
			}

			return new FriendData();
		}

		protected override int GetLinearIndex(Index index)
		{
			// Row-major order: with 3 columns, row 2 column 1 gives 2 * 3 + 1 = 7.
			return index.Row * ColumnsCount + index.Column;
		}
	}
}
