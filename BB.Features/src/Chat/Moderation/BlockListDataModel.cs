/*
 * Table model behind the block list popup, with one column and one row per blocked user, and empty
 * until Initialize runs. Each row's remove action raises RemoveUser; RemoveItem then drops that
 * row from both the list and the table.
 */
using System;
using System.Collections.Generic;
using BB.Features.User.Avatar;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;

namespace BB.Features.Chat.Moderation
{
	internal class BlockListDataModel : AbstractTableModel
	{
		public event Action<BlockedUserViewModel> RemoveUser = a => { };

		private readonly IUserAvatarViewModelFactory _avatarViewModelFactory;

		private List<BlockedUserViewModel> _models;

		public BlockListDataModel(IUserAvatarViewModelFactory avatarViewModelFactory)
		{
			_avatarViewModelFactory = avatarViewModelFactory;
		}

		public override object Data(Index index)
		{
			// An out-of-range row or an uninitialized list yields null instead of throwing.
			if (_models != null && index.Row >= 0 && index.Row < _models.Count)
				return _models[index.Row];
			return null;
		}

		public override int RowsCount => _models?.Count ?? 0;

		public override int ColumnsCount => 1;

		public void Initialize(IList<Models.BlockedUserModel> models)
		{
			_models = new List<BlockedUserViewModel>(models.Count);
			foreach (var model in models)
			{
				var viewModel = new BlockedUserViewModel(model, _avatarViewModelFactory);
				viewModel.RemoveAction = () => RemoveUser(viewModel);
				_models.Add(viewModel);
			}
			// Rows are reported once the whole list is built, as a single insertion starting at
			// row 0.
			InsertRows(0, _models.Count);
		}

		public void RemoveItem(BlockedUserViewModel model)
		{
			if (_models == null)
				return;
			var index = _models.IndexOf(model);
			// An item not in the list is ignored, so removing the same row twice changes nothing.
			if (index >= 0)
			{
				_models.RemoveAt(index);
				RemoveRow(index);
			}
		}

		protected override bool DoInsertRows(int startRow, int count)
		{
			return true;
		}

		protected override bool DoRemoveRows(int startRow, int count)
		{
			return true;
		}
	}
}
