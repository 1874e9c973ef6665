/*
 * Table model over a fixed list of row view models, with one column and one row per model. Data
 * returns the model for a row, or null for a row outside the range, so with 3 models row 3 yields
 * null.
 */
using System.Collections.Generic;
using BB.Features.Chef.External.Bsn.HelpFriendsPopup.TableComponent.ViewModels;
using Monosyne.MVC;

namespace BB.Features.Chef.External.Bsn.HelpFriendsPopup.TableComponent
{
	internal class ChefHelpFriendsTableViewModel : AbstractTableModel
	{
		private readonly IReadOnlyList<ChefHelpFriendsTableItemViewModel> _models;

		public ChefHelpFriendsTableViewModel(IReadOnlyList<ChefHelpFriendsTableItemViewModel> models)
		{
			_models = models;
		}

		public override int RowsCount => _models.Count;

		public override int ColumnsCount => 1;

		public override object Data(Index index)
		{
			object result;
			if (index.Row >= 0 && index.Row < _models.Count)
			{
				result = _models[index.Row];
			}
			else
			{
				result = null;
			}
			return result;
		}
	}
}
